/*
 * Keeps a customer list in Customers.xml. Main loads and prints the list if the file exists, or
 * else builds two sample rows, then reads one name from the console, appends it as a row and saves
 * the table with its schema. Every method works on the shared static dt, so CreateCustomers needs
 * a table without columns, as Main provides.
 */
using System;
using System.IO;
using System.Data;

namespace TableXml
{
    class Program
    {
        private static DataTable dt;

        static void Main(string[] args)
        {
            dt = new DataTable("Customers");

            if (File.Exists("Customers.xml"))
            {
                // The file carries its schema because the save below writes it, so ReadXml can
                // rebuild the columns the loop reads by name.
                dt.ReadXml("Customers.xml");
                Console.WriteLine("{0} Customers Found", dt.Rows.Count);

                foreach (DataRow dr in dt.Rows)
                {
                    Console.WriteLine("[{0}] {1} {2}",
                        dr["CustomerID"], dr["FirstName"], dr["LastName"]);
                }
            }
            else
                CreateCustomers();

            Console.Write("New Customer:");
            // The entry splits on spaces and gets ID row count plus one, e.g. 3 after the two
            // sample rows.
            string newCust = Console.ReadLine();

            // An empty entry exits before saving, so a first run leaves no file.
            if (newCust == string.Empty)
                return;

            // Very Basic Parsing for "John Doe"; a single word leaves the last name empty
            string[] data = newCust.Split(' ');

            // Just chaining
            dt.Rows.Add(dt.Rows.Count + 1, data[0], data.Length > 1 ? data[1] : string.Empty);


            dt.WriteXml("Customers.xml", XmlWriteMode.WriteSchema);
            Console.ReadLine();
        }

        public static void CreateSchema()
        {
            dt = new DataTable("Customers");

        }

        public static void CreateCustomers()
        {
            // Column order matches the positional values that Rows.Add receives: ID, first name,
            // last name.
            dt.Columns.Add("CustomerID", typeof(Int32));
            dt.Columns.Add("FirstName", typeof(String));
            dt.Columns.Add("LastName", typeof(String));

            dt.Rows.Add(1, "Jane", "Roe");
            dt.Rows.Add(2, "John", "Doe");
        }
    }
}
