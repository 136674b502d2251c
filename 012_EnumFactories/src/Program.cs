/*
 * Prints each registered ADO.NET data provider factory's name and invariant name, one per line,
 * then waits for Enter.
 */
using System;
using System.Data.Common;
using System.Data;

namespace EnumFactories
{
    class Program
    {
        static void Main(string[] args)
        {
            // Each row describes one provider registered with DbProviderFactories.
            DataTable providerTable = DbProviderFactories.GetFactoryClasses();

            Console.WriteLine("The following data provider factories are available:");

            foreach (DataRow row in providerTable.Rows)
            {
                Console.WriteLine("{0} ({1})", row["Name"], row["InvariantName"]);
            }

            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
