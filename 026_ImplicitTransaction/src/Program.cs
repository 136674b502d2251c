/*
 * Deletes all Customers rows inside an ambient transaction, then divides by zero, so Complete is
 * skipped and the delete rolls back.
 */
using System;
using System.Transactions;
using System.Data.SqlClient;

namespace ImplicitTransaction
{
    class Program
    {
        static void Main(string[] args)
        {
            using (TransactionScope tx = new TransactionScope())
            {
                using (SqlConnection db = new SqlConnection("data source=localhost; initial catalog=SampleDB; Integrated Security=SSPI;"))
                {
                    // Opening inside the scope enlists the connection in its transaction.
                    db.Open();
                    var cmd = db.CreateCommand();
                    cmd.CommandText = "DELETE Customers";
                    cmd.ExecuteNonQuery();

                    int x = 12;
                    int y = 1;
                    // y is now zero, so the division throws.
                    y--;
                    Console.WriteLine("{0}", x / y);
                }

                // Without this call, disposing the scope rolls back.
                tx.Complete();
            }

        }
    }
}
