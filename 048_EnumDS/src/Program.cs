using System;
using System.Data;
using System.Data.Common;

namespace EnumDS
{
    class Program
    {
        static void Main(string[] args)
        {

            // You don't have to get data source enumerator from a factory, but this
            // might result in a more generic solution, depending on the rest of the
            // data access code we will be writing
            DbProviderFactory factory =
            DbProviderFactories.GetFactory("System.Data.SqlClient");
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString =
            "data source=localhost; initial catalog=SampleDB;" +
            " Integrated Security=SSPI;";
            // If the server cannot be reached or sign-in fails, this throws and the enumeration
            // below never runs.
            connection.Open();

            if (factory.CanCreateDataSourceEnumerator)
            {
                // We don't have this problem when using SQL Client, but
                // keep in mind that some data sources might not support
                // enumeration.
                DbDataSourceEnumerator dsEnum =
                    factory.CreateDataSourceEnumerator();
                // Returns one row per server that answered on the network, so the table may be
                // empty.
                DataTable dt = dsEnum.GetDataSources();

                // Access columns by name rather than by ordinal,
                // because the columns can change their order (even if rarely).
                foreach (DataRow row in dt.Rows)
                {
                    // Named instances are reported in a separate column, so one server name can
                    // appear on several rows.
                    Console.WriteLine(row["ServerName"]);
                }

                // Keep in mind that you should use
                // DbProviderFactories.GetFactoryClasses()
                // if you don't know yet the factory you are going to use
                // to get the enumerator from.
            }
            connection.Close();
            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
