// Part of the SQL Server stand-in (see Program.cs): runs a client's SQL on its own SQLite
// connection and writes the results as TDS tokens. Only what SQLite can't take from the
// programs' T-SQL is rewritten.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    sealed class SqlExecutor : IDisposable
    {
        const byte DoneToken = 0xFD, DoneInProcToken = 0xFF;
        const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;

        static readonly Regex[] Patterns =
        {
            new Regex(@"\bDELETE\s+(?!FROM\b)", RegexOptions.IgnoreCase),
            new Regex(@"\bmaster\.(dbo)?\.sysdatabases\b", RegexOptions.IgnoreCase),
        };
        static readonly string[] Replacements = { "DELETE FROM ", "sysdatabases" };

        static long transactionCounter;

        readonly SqliteConnection connection;
        long transaction;

        public SqlExecutor(string database)
        {
            connection = new SqliteConnection("Data Source=" + database + ";Pooling=False;Default Timeout=60");
            connection.Open();
            // The view lists only master and SampleDB, with fixed ids and a fixed creation date.
            // SQL Server's sysdatabases lists every database on the server with its real values.
            Run("CREATE TEMP VIEW sysdatabases AS SELECT 'master' AS name, 1 AS dbid, '2026-01-01' AS crdate " +
                "UNION ALL SELECT '" + Program.DatabaseName + "', 5, '2026-01-01'");
        }

        public void Dispose()
        {
            if (transaction != 0)
                Console.WriteLine("Transaction {0} rolled back: connection closed", transaction);
            connection.Dispose();
        }

        void Run(string sql)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        public byte[] Begin()
        {
            Run("BEGIN");
            transaction = System.Threading.Interlocked.Increment(ref transactionCounter);
            Console.WriteLine("Transaction {0} begun", transaction);
            return BitConverter.GetBytes(transaction);
        }

        public byte[] Commit()
        {
            Run("COMMIT");
            return End("committed");
        }

        public byte[] Rollback()
        {
            Run("ROLLBACK");
            return End("rolled back");
        }

        byte[] End(string outcome)
        {
            Console.WriteLine("Transaction {0} {1}", transaction, outcome);
            byte[] descriptor = BitConverter.GetBytes(transaction);
            transaction = 0;
            return descriptor;
        }

        // SqlClient's own schema queries: "IF OBJECT_ID('...') IS NULL EXEC ... ELSE EXEC ...".
        // The object is there (a view of the databases), so the ELSE branch runs.
        static readonly Regex IfObjectExists = new Regex(
            @"^\s*IF\s+OBJECT_ID\('[^']*'\)\s+IS\s+NULL\s+.*?\s+ELSE\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex ExecuteSql = new Regex(
            @"^\s*EXEC\s+sp_executesql\s+N'((?:[^']|'')*)'", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public static string Rewrite(string sql)
        {
            Match match = IfObjectExists.Match(sql);
            if (match.Success)
                sql = match.Groups[1].Value;
            match = ExecuteSql.Match(sql);
            if (match.Success)
                sql = match.Groups[1].Value.Replace("''", "'");
            for (int i = 0; i < Patterns.Length; i++)
                sql = Patterns[i].Replace(sql, Replacements[i]);
            return sql;
        }

        /// <summary>
        /// Runs a batch (or, inProc, the statement of an RPC) and writes its result sets and
        /// row counts; a failing statement gives an ERROR token.
        /// </summary>
        public void Execute(string sql, List<SqliteParameter> parameters, TokenWriter w, bool inProc)
        {
            byte token = inProc ? DoneInProcToken : DoneToken;
            Console.WriteLine("SQL: {0}", sql.Trim());
            foreach (SqliteParameter parameter in parameters)
                Console.WriteLine("     {0} = {1}", parameter.ParameterName, parameter.Value);
            try
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = Rewrite(sql);
                    foreach (SqliteParameter parameter in parameters)
                        if (command.CommandText.IndexOf(parameter.ParameterName, StringComparison.OrdinalIgnoreCase) >= 0)
                            command.Parameters.Add(parameter);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        long rows = -1;
                        do
                        {
                            if (reader.FieldCount == 0)
                                continue;
                            if (rows >= 0)
                                w.Done(token, DoneMore | DoneCount, 0xC1, rows);
                            rows = WriteResults(reader, w);
                        } while (reader.NextResult());
                        ushort more = inProc ? DoneMore : (ushort)0;
                        if (rows >= 0)
                            w.Done(token, (ushort)(DoneCount | more), 0xC1, rows);
                        else
                            w.Done(token, (ushort)(DoneCount | more), 0xC3, Math.Max(0, reader.RecordsAffected));
                    }
                }
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is InvalidOperationException)
            {
                Console.WriteLine("Error: {0}", e.Message);
                // Every failure is reported as error 50000 at severity 16. SQL Server instead
                // reports the number and severity of the error that actually occurred.
                w.Error(50000, e.Message, 16);
                w.Done(token, (ushort)(DoneError | (inProc ? DoneMore : 0)), 0, 0);
            }
        }

        static long WriteResults(SqliteDataReader reader, TokenWriter w)
        {
            int count = reader.FieldCount;
            ColumnType[] types = new ColumnType[count];
            w.Out.Write((byte)0x81);
            w.Out.Write((ushort)count);
            for (int i = 0; i < count; i++)
            {
                types[i] = ColumnType.FromDeclared(DeclaredType(reader, i));
                w.Out.Write(0);
                w.Out.Write((ushort)0x0009);
                types[i].WriteInfo(w);
                w.BVarChar(reader.GetName(i));
            }
            long rows = 0;
            while (reader.Read())
            {
                w.Out.Write((byte)0xD1);
                for (int i = 0; i < count; i++)
                    types[i].WriteValue(w.Out, reader.GetValue(i));
                rows++;
            }
            return rows;
        }

        static string DeclaredType(SqliteDataReader reader, int ordinal)
        {
            try
            {
                return reader.GetDataTypeName(ordinal);
            }
            catch (InvalidOperationException)
            {
                return "";
            }
        }
    }
}
