using System;
using System.Data;

namespace TableReaderDemo
{
    /// <summary>
    /// Example code, which demonstrates how to set up
    /// a Generic DataReader with a DataTable.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // First step is to create a DataTable.
            DataTable table = new DataTable("Customers");
            // and call ReadXml.
            table.ReadXml(@"..\..\..\..\060_TableXml\bin\Debug\net48\Customers.xml");
            // Second step is to create the DataTableReader.
            DataTableReader reader = table.CreateDataReader();
            // Third step, is to read the data.
            while (reader.Read())
            {
                // The casts assume the loaded columns are typed int and string; if the XML carries
                // no schema, ReadXml infers string columns, and a DBNull value also makes the cast
                // throw.
                Console.WriteLine("[{0}] {1} {2}",
                    (int)reader["CustomerID"],
                    (string)reader["FirstName"],
                    (string)reader["LastName"]);
            }
            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
