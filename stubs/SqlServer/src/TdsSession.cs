// Part of the SQL Server stand-in (see Program.cs): one client connection. It speaks TDS 7.4
// without encryption: PRELOGIN, LOGIN7 with a SQL login or Windows sign-in (SPNEGO through
// NegotiateAuthentication), SQL batches, RPC requests (sp_executesql), transaction manager
// requests, and MARS through the session multiplexing protocol (SMP).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed class TdsSession
    {
        const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10,
            Sspi = 0x11, PreLogin = 0x12, TransactionManager = 0x0E;

        readonly TcpClient client;
        readonly Stream stream;
        readonly SqlExecutor executor;
        int packetSize = 4096;
        bool marsRequested;
        bool mars;
        readonly Dictionary<ushort, SmpSession> smpSessions = new Dictionary<ushort, SmpSession>();

        sealed class SmpSession
        {
            public uint SendSequence;
            public uint ReceiveSequence;
            public MemoryStream Message = new MemoryStream();
            public byte MessageType;
        }

        public TdsSession(TcpClient client, string database)
        {
            this.client = client;
            stream = client.GetStream();
            executor = new SqlExecutor(database);
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message = ReadMessage(out type);
                if (type != PreLogin)
                    return;
                HandlePreLogin(message);
                message = ReadMessage(out type);
                if (type != Login7 || !HandleLogin(message))
                    return;
                mars = marsRequested;
                if (mars)
                    RunMars();
                else
                {
                    while (true)
                    {
                        message = ReadMessage(out type);
                        Send(Handle(type, message), 0);
                    }
                }
            }
            catch (EndOfStreamException)
            {
            }
            catch (IOException)
            {
            }
            finally
            {
                executor.Dispose();
                client.Close();
            }
        }

        // ---- transport ----

        byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        byte[] ReadMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            while (true)
            {
                byte[] header = ReadExactly(8);
                type = header[0];
                int length = (header[2] << 8) | header[3];
                message.Write(ReadExactly(length - 8), 0, length - 8);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        void RunMars()
        {
            while (true)
            {
                byte[] header = ReadExactly(16);
                if (header[0] != 0x53)
                    throw new IOException("Not an SMP packet");
                byte flags = header[1];
                ushort sid = BitConverter.ToUInt16(header, 2);
                int length = BitConverter.ToInt32(header, 4);
                byte[] data = ReadExactly(length - 16);
                SmpSession session;
                if ((flags & 0x01) != 0)
                {
                    smpSessions[sid] = new SmpSession();
                    continue;
                }
                if (!smpSessions.TryGetValue(sid, out session))
                    continue;
                if ((flags & 0x04) != 0)
                {
                    SendSmp(0x04, sid, new byte[0]);
                    smpSessions.Remove(sid);
                    continue;
                }
                if ((flags & 0x08) == 0)
                    continue;
                session.ReceiveSequence = BitConverter.ToUInt32(header, 8);
                session.MessageType = data[0];
                session.Message.Write(data, 8, data.Length - 8);
                if ((data[1] & 0x01) != 0)
                {
                    byte[] message = session.Message.ToArray();
                    session.Message = new MemoryStream();
                    Send(Handle(session.MessageType, message), sid);
                }
            }
        }

        void SendSmp(byte flags, ushort sid, byte[] payload)
        {
            SmpSession session = smpSessions[sid];
            if (flags == 0x08)
                session.SendSequence++;
            byte[] header = new byte[16];
            header[0] = 0x53;
            header[1] = flags;
            BitConverter.GetBytes(sid).CopyTo(header, 2);
            BitConverter.GetBytes(16 + payload.Length).CopyTo(header, 4);
            BitConverter.GetBytes(session.SendSequence).CopyTo(header, 8);
            // The window lets the client send well ahead of what it has sent so far.
            BitConverter.GetBytes(session.ReceiveSequence + 64).CopyTo(header, 12);
            stream.Write(header, 0, 16);
            stream.Write(payload, 0, payload.Length);
        }

        void Send(byte[] payload, ushort sid)
        {
            if (payload == null)
                return;
            int max = packetSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int chunk = Math.Min(max, payload.Length - offset);
                byte[] packet = new byte[chunk + 8];
                packet[0] = Reply;
                packet[1] = (byte)(offset + chunk >= payload.Length ? 0x01 : 0x00);
                packet[2] = (byte)(packet.Length >> 8);
                packet[3] = (byte)packet.Length;
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, chunk);
                if (mars)
                    SendSmp(0x08, sid, packet);
                else
                    stream.Write(packet, 0, packet.Length);
                offset += chunk;
            } while (offset < payload.Length);
            stream.Flush();
        }

        // ---- PRELOGIN and LOGIN7 ----

        void HandlePreLogin(byte[] request)
        {
            for (int i = 0; request[i] != 0xFF; i += 5)
            {
                int offset = (request[i + 1] << 8) | request[i + 2];
                if (request[i] == 4 && request[i + 4] > 0)
                    marsRequested = request[offset] == 1;
            }
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
            byte[][] options =
            {
                new byte[] { 16, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 2 },
                new byte[] { 0 },
                new byte[0],
                new byte[] { (byte)(marsRequested ? 1 : 0) },
            };
            MemoryStream response = new MemoryStream();
            int dataOffset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                response.WriteByte((byte)i);
                response.WriteByte((byte)(dataOffset >> 8));
                response.WriteByte((byte)dataOffset);
                response.WriteByte(0);
                response.WriteByte((byte)options[i].Length);
                dataOffset += options[i].Length;
            }
            response.WriteByte(0xFF);
            foreach (byte[] option in options)
                response.Write(option, 0, option.Length);
            Send(response.ToArray(), 0);
        }

        static string Field(byte[] login, int at)
        {
            int offset = BitConverter.ToUInt16(login, at);
            int length = BitConverter.ToUInt16(login, at + 2);
            return Encoding.Unicode.GetString(login, offset, length * 2);
        }

        bool HandleLogin(byte[] login)
        {
            packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(login, 8)));
            bool integrated = (login[25] & 0x80) != 0;
            string user;
            // Only Windows sign-in is checked here: for a SQL login the name at offset 40 is taken
            // and the password is never read, so any name and password log in, whereas SQL Server
            // refuses a wrong password.
            if (integrated)
            {
                user = SignIn(login);
                if (user == null)
                    return false;
            }
            else
                user = Field(login, 40);
            string database = Field(login, 68);
            if (database.Length > 0 && !database.Equals(Program.DatabaseName, StringComparison.OrdinalIgnoreCase))
            {
                Refuse(4060, "Cannot open database \"" + database + "\" requested by the login. The login failed.", 11);
                return false;
            }
            Console.WriteLine("Login: {0}{1}", user, marsRequested ? " (MARS)" : "");

            TokenWriter w = new TokenWriter();
            w.EnvChange(1, Program.DatabaseName, "master");
            w.EnvChangeBytes(7, TokenWriter.Collation, new byte[0]);
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.LoginAck();
            w.Done(0xFD, 0, 0, 0);
            Send(w.ToArray(), 0);
            return true;
        }

        /// <summary>Answers a login with an error and a DONE that reports it.</summary>
        void Refuse(int number, string message, byte severity)
        {
            TokenWriter w = new TokenWriter();
            w.Error(number, message, severity);
            w.Done(0xFD, 0x02, 0, 0);
            Send(w.ToArray(), 0);
        }

        /// <summary>
        /// Windows sign-in: the SPNEGO token of LOGIN7 goes to NegotiateAuthentication, its
        /// challenge back in an SSPI token, and the client's answer arrives in an SSPI message.
        /// </summary>
        string SignIn(byte[] login)
        {
            int offset = BitConverter.ToUInt16(login, 78);
            int length = BitConverter.ToUInt16(login, 80);
            byte[] token = new byte[length];
            Array.Copy(login, offset, token, 0, length);
            using (NegotiateAuthentication auth = new NegotiateAuthentication(
                new NegotiateAuthenticationServerOptions { Package = "Negotiate" }))
            {
                while (true)
                {
                    NegotiateAuthenticationStatusCode status;
                    byte[] reply = auth.GetOutgoingBlob(token, out status);
                    if (status == NegotiateAuthenticationStatusCode.Completed)
                        return auth.RemoteIdentity.Name;
                    if (status != NegotiateAuthenticationStatusCode.ContinueNeeded)
                    {
                        Console.WriteLine("Windows sign-in failed: {0}", status);
                        Refuse(18452, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.", 14);
                        return null;
                    }
                    TokenWriter w = new TokenWriter();
                    w.Sspi(reply);
                    Send(w.ToArray(), 0);
                    byte type;
                    token = ReadMessage(out type);
                    if (type != Sspi)
                        return null;
                }
            }
        }

        // ---- requests ----

        byte[] Handle(byte type, byte[] message)
        {
            TokenWriter w = new TokenWriter();
            BinaryReader r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
            switch (type)
            {
                case SqlBatch:
                    // The ALL_HEADERS block, including the transaction descriptor it carries, is
                    // skipped unread here, while SQL Server uses that descriptor.
                    SkipAllHeaders(r);
                    string sql = Encoding.Unicode.GetString(message, (int)r.BaseStream.Position,
                        message.Length - (int)r.BaseStream.Position);
                    executor.Execute(sql, new List<SqliteParameter>(), w, false);
                    break;
                case Rpc:
                    SkipAllHeaders(r);
                    HandleRpc(r, w);
                    break;
                case TransactionManager:
                    SkipAllHeaders(r);
                    HandleTransaction(r.ReadUInt16(), w);
                    break;
                case Attention:
                    // Each request runs to completion before the next message is read, so an
                    // attention cancels nothing here and only gets its acknowledging DONE, whereas
                    // SQL Server stops the running request first.
                    w.Done(0xFD, 0x20, 0, 0);
                    break;
                default:
                    w.Error(0, "Unsupported TDS message type " + type, 16);
                    w.Done(0xFD, 0x02, 0, 0);
                    break;
            }
            return w.ToArray();
        }

        static void SkipAllHeaders(BinaryReader r)
        {
            int total = r.ReadInt32();
            r.BaseStream.Position += total - 4;
        }

        /// <summary>
        /// Only begin (5), commit (7) and rollback (8) are handled; other transaction manager
        /// requests that SQL Server supports, such as saving a transaction, get an error here.
        /// </summary>
        void HandleTransaction(ushort request, TokenWriter w)
        {
            switch (request)
            {
                case 5:
                    w.EnvChangeBytes(8, executor.Begin(), new byte[0]);
                    break;
                case 7:
                    w.EnvChangeBytes(9, new byte[0], executor.Commit());
                    break;
                case 8:
                    w.EnvChangeBytes(10, new byte[0], executor.Rollback());
                    break;
                default:
                    w.Error(0, "Unsupported transaction manager request " + request, 16);
                    w.Done(0xFD, 0x02, 0, 0);
                    return;
            }
            w.Done(0xFD, 0, 0, 0);
        }

        void HandleRpc(BinaryReader r, TokenWriter w)
        {
            Stream s = r.BaseStream;
            while (s.Position < s.Length)
            {
                ushort nameLength = r.ReadUInt16();
                string procedure = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : new string(r.ReadChars(nameLength));
                r.ReadUInt16();
                List<SqliteParameter> parameters = new List<SqliteParameter>();
                while (s.Position < s.Length && s.ReadByte() is int next && next != 0xFF)
                {
                    s.Position--;
                    string name = new string(r.ReadChars(r.ReadByte()));
                    r.ReadByte();
                    parameters.Add(new SqliteParameter(name, TdsValue.Read(r)));
                }
                bool more = s.Position < s.Length;
                // Only sp_executesql runs, whether named or given by its procedure ID 10; any
                // other procedure gets error 2812 here, where SQL Server would run it if it
                // exists.
                if (procedure == "#10" || procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    string sql = (string)parameters[0].Value;
                    parameters.RemoveRange(0, Math.Min(2, parameters.Count));
                    executor.Execute(sql, parameters, w, true);
                }
                else
                {
                    w.Error(2812, "Could not find stored procedure '" + procedure + "'.", 16);
                    w.Done(0xFF, 0x02 | 0x01, 0, 0);
                }
                w.ReturnStatus(0);
                w.Done(0xFE, (ushort)(more ? 0x01 : 0x00), 0xE0, 0);
            }
        }
    }
}
