/*
 * Loads every row of the Orders table from a local SQL Server database, signed in with Windows
 * authentication, into a typed OrderDataSet.
 */
using System.Data.SqlClient;

namespace PopulateTypedDS {
    class Program {
        static void Main(string[] args) {
            OrderDataSet ds = new OrderDataSet();
            using (SqlConnection conn = new SqlConnection(
                "data source=localhost; initial catalog=SampleDB; " +
                "Integrated Security=SSPI;")) {
                // Open connection
                conn.Open();

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM Orders";

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                // Rows go into the dataset's table named Orders; because the connection is already
                // open, Fill leaves it open, and the using block closes it.
                da.Fill(ds, "Orders");
            }
        }
    }
}
