/*
 * Opens a SQL Server connection through the generic provider-factory API, then prints each
 * customer's last name, first name and middle initial.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;

namespace FactoryConnect
{
    class Program
    {

        static void Main(string[] args)
        {
            // Connection and command both come from this one factory, so they always belong to the
            // same provider.
            DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.SqlClient");

            using (DbConnection con = factory.CreateConnection())
            {
                con.ConnectionString = "data source=localhost; " +
                        "initial catalog=SampleDB; " +
                        "Integrated Security=SSPI;";
                // The connection must be open before ExecuteReader, which throws on a closed
                // connection.
                con.Open();

                DbCommand cmd = factory.CreateCommand();
                cmd.CommandText = "SELECT * FROM Customers";
                cmd.Connection = con;
                DbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Columns are looked up by name, so a missing column throws; database nulls
                    // print as empty text.
                    Console.WriteLine("{0}, {1} {2}",
                            reader["LastName"],
                            reader["FirstName"],
                            reader["MiddleInitial"]);
                }
            }

            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();

        }

    }
}
