/*
 * Reads every row of the GameObjects table over a SQL Server connection and prints each object's
 * ID, name, location and distance from a zero origin point.
 */
using System;
using System.Data.SqlClient;

namespace ClientHarness
{
    class Program
    {
        static void Main(string[] args)
        {
            SqlConnection conn = new SqlConnection(@"data source=localhost; user id=sa; password=<password>; Initial Catalog=SampleDB");
            conn.Open();
            // The origin is the fixed reference for every distance printed below.
            Point3D origin = new Point3D();
            origin.X = 0;
            origin.Y = 0;
            origin.Z = 0;
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT ObjectID, Name, Location FROM GameObjects";
            SqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Location is cast to Point3D twice per row, so that column must hold Point3D
                // values.
                Console.WriteLine("{0} ({1}) is at {2}. Distance from Origin {3}",
                    reader["ObjectID"], reader["Name"], ((Point3D)reader["Location"]).ToString(), (((Point3D)reader["Location"]).DistanceFromPoint(origin)));
            }
            reader.Close();
            cmd.Dispose();
            conn.Close();
            // Waits for Enter so the console output stays visible.
            Console.ReadLine();
        }
    }
}
