/*
 * Runs a customer delete inside an explicit transaction, then rolls it back so no rows stay
 * deleted.
 */
using System;
using System.Transactions;
using System.Data.SqlClient;

namespace ExplicitTransaction
{
    class Program
    {
        static void Main(string[] args)
        {
            CommittableTransaction tx = new CommittableTransaction();
            SqlConnection connection = new SqlConnection(
                "data source=localhost; initial catalog=SampleDB; integrated security=SSPI;");
            connection.Open();

            SqlCommand command = connection.CreateCommand();
            command.CommandText = "DELETE Customers WHERE ID > 3";

            // Enlisting before ExecuteNonQuery puts the delete under tx; enlisted after, the
            // delete would already be committed and Rollback would not undo it.
            connection.EnlistTransaction(tx);
            command.ExecuteNonQuery();

            // Now Rollback transaction so that our 'DELETE' command can be undone.
            tx.Rollback();

            Console.ReadLine();            
        }
    }
}
