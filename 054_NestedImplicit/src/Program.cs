using System;
using System.Linq;
using System.Transactions;
using System.Data.SqlClient;

namespace NestedImplicit
{
    class Program
    {

        /// <summary>
        /// Static so DeleteCustomer can use the connection Main opened; it is only valid inside
        /// Main's using block.
        /// </summary>
        static SqlConnection conn = null;

        static void Main(string[] args)
        {
            try
            {
                using (TransactionScope ts1 = new TransactionScope())
                {
                    using (conn = new SqlConnection("data source=localhost;" +
                        " initial catalog=SampleDB; Integrated Security=SSPI;"))
                    {
                        // Opening inside ts1 enlists the connection in its ambient transaction.
                        conn.Open();
                         //while the dtc transaction is ongoing
                        //customers are deleted from the DB

                        for (int i = 1; i < 8; i++)
                        {
                            DeleteCustomer(i);
                        }
                    }
                    //Votes to commit, but the transaction will rollback since
                    //DeleteCustomer votes to rollback after it finishes its transaction
                    ts1.Complete();
                }
            }
            catch (TransactionAbortedException)
            {
                Console.WriteLine("One or more of the child scopes voted " +
                    "to abort the transaction.");
            }
            Console.ReadLine();
        }
        
        static void DeleteCustomer(int custId)
        {
            // The default Required option joins the ambient transaction from ts1 rather than
            // starting a new one.
            using (TransactionScope ts = new TransactionScope())
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE Customers WHERE ID = @id";
                cmd.Parameters.AddWithValue("@id", custId);
                cmd.ExecuteNonQuery();
                // Only custIds 1 to 6 complete; for 7 the scope is disposed without Complete,
                // which aborts the ambient transaction, so ts1.Complete() below ends in
                // TransactionAbortedException and all six deletes roll back.
                if (custId < 7 )
                {
                    //commit the transaction if the custID is less than 7.
                    ts.Complete();

                }
            }
        }
    }
}
