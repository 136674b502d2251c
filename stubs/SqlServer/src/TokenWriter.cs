// Part of the SQL Server stand-in (see Program.cs): writes the tokens of a TDS reply.
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    sealed class TokenWriter
    {
        /// <summary>SQL_Latin1_General_CP1_CI_AS</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly MemoryStream buffer = new MemoryStream();
        public readonly BinaryWriter Out;

        public TokenWriter()
        {
            Out = new BinaryWriter(buffer);
        }

        public byte[] ToArray()
        {
            Out.Flush();
            return buffer.ToArray();
        }

        public void BVarChar(string text)
        {
            Out.Write((byte)text.Length);
            Out.Write(Encoding.Unicode.GetBytes(text));
        }

        public void UsVarChar(string text)
        {
            Out.Write((ushort)text.Length);
            Out.Write(Encoding.Unicode.GetBytes(text));
        }

        static int BVarCharSize(string text)
        {
            return 1 + text.Length * 2;
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Out.Write((byte)0xE3);
            Out.Write((ushort)(1 + BVarCharSize(newValue) + BVarCharSize(oldValue)));
            Out.Write(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            Out.Write((byte)0xE3);
            Out.Write((ushort)(3 + newValue.Length + oldValue.Length));
            Out.Write(type);
            Out.Write((byte)newValue.Length);
            Out.Write(newValue);
            Out.Write((byte)oldValue.Length);
            Out.Write(oldValue);
        }

        public void LoginAck()
        {
            const string program = "Microsoft SQL Server";
            Out.Write((byte)0xAD);
            Out.Write((ushort)(1 + 4 + BVarCharSize(program) + 4));
            Out.Write((byte)1);
            Out.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(program);
            Out.Write(new byte[] { 16, 0, 0x07, 0xD0 });
        }

        public void Sspi(byte[] token)
        {
            Out.Write((byte)0xED);
            Out.Write((ushort)token.Length);
            Out.Write(token);
        }

        public void Error(int number, string message, byte severity)
        {
            const string server = "localhost";
            Out.Write((byte)0xAA);
            Out.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + BVarCharSize(server) + 1 + 4));
            Out.Write(number);
            Out.Write((byte)1);
            Out.Write(severity);
            UsVarChar(message);
            BVarChar(server);
            Out.Write((byte)0);
            Out.Write(1);
        }

        public void ReturnStatus(int value)
        {
            Out.Write((byte)0x79);
            Out.Write(value);
        }

        /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).</summary>
        public void Done(byte token, ushort status, ushort command, long rowCount)
        {
            Out.Write(token);
            Out.Write(status);
            Out.Write(command);
            Out.Write(rowCount);
        }
    }
}
