/*
 * Prints customer names and then each game object's name and Location, from two queries whose
 * readers stay open together on one SQL Server connection, and closes both readers before the
 * connection.
 */
using System;
using System.Data.SqlClient;

namespace MarsDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            // Without multipleactiveresultsets, the second ExecuteReader would fail because the
            // first reader is still open on this connection.
            SqlConnection conn = new SqlConnection("data source=localhost; initial catalog=SampleDB; integrated security=sspi; multipleactiveresultsets=yes");
            conn.Open();
            SqlCommand cmd1 = conn.CreateCommand();
            cmd1.CommandText = "SELECT * FROM Customers";
            SqlCommand cmd2 = conn.CreateCommand();
            cmd2.CommandText = "SELECT * FROM GameObjects";
            SqlDataReader reader1 = cmd1.ExecuteReader();
            SqlDataReader reader2 = cmd2.ExecuteReader();
            while (reader1.Read())
            {
                Console.WriteLine("{0}, {1}", (string)reader1["LastName"], reader1["FirstName"]);
            }
            while (reader2.Read())
            {
                // The cast throws unless the Location value is a Point3D.
                Point3D location = (Point3D)reader2.GetValue(reader2.GetOrdinal("Location"));
                Console.WriteLine("{0} is at {1}", reader2["Name"], location.ToString());
            }
            reader2.Close();
            reader1.Close();
            conn.Close();
            Console.ReadLine();
        }
    }
}
