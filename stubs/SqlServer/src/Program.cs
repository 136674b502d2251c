// Stand-in for SQL Server, which can't be had here: a TDS 7.4 server on 127.0.0.1 that hands the
// programs' SQL to SQLite (Microsoft.Data.Sqlite), one SQLite connection per client connection on
// one database file. A new file is created and filled from SampleDB.sql beside the program.
// Usage: SqlServerStandIn [database file] [port]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Program
    {
        internal const string DatabaseName = "SampleDB";

        static void Main(string[] args)
        {
            string database = Path.GetFullPath(args.Length > 0 ? args[0] : "SampleDB.db");
            int port = args.Length > 1 ? int.Parse(args[1]) : 1433;
            if (!File.Exists(database))
                CreateDatabase(database);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}, database {1}", port, database);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => new TdsSession(client, database).Run());
                thread.IsBackground = true;
                thread.Start();
            }
        }

        static void CreateDatabase(string database)
        {
            string script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SampleDB.sql"));
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = script;
                    command.ExecuteNonQuery();
                }
            }
            Console.WriteLine("Created {0} from SampleDB.sql", database);
        }
    }
}
