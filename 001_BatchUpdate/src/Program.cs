using System;
using System.Data;
using System.Data.SqlClient;

namespace BatchUpdate
{
    class Program
    {
        static void Main(string[] args)
        {
            SqlConnection cnn = new SqlConnection("data source=localhost; initial catalog=SampleDB; Integrated Security=SSPI;");

            //open connection
            cnn.Open();

            //create command to be used as the SelectCommand
            SqlCommand selectCommand = cnn.CreateCommand();

            //command to query database
            selectCommand.CommandText = "SELECT ID, FirstName, LastName, MiddleInitial FROM Customers";

            //create the UpdateCommand. Since we aren't going to update the primary key,
            //just use an ordinary string to create the command text
            SqlCommand updateCommand = cnn.CreateCommand();
            updateCommand.CommandText = "UPDATE Customers SET FirstName = @FirstName, LastName = @LastName " +
                                        ", MiddleInitial = @MiddleInitial WHERE ID = @ID";

            //explicitly add the Parameters, each mapped to its source column
            updateCommand.Parameters.Add(new SqlParameter("@FirstName", SqlDbType.VarChar, 50, "FirstName"));
            updateCommand.Parameters.Add(new SqlParameter("@LastName", SqlDbType.VarChar, 50, "LastName"));
            // NChar of length 1 matches the single char assigned to MiddleInitial below.
            updateCommand.Parameters.Add(new SqlParameter("@MiddleInitial", SqlDbType.NChar, 1, "MiddleInitial"));
            // ID is bound to the row's ID column and used only in the WHERE clause. Because ID is
            // never edited, the current value equals the key stored in the database.
            updateCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int, 4, "ID"));

            // Batching with UpdateBatchSize above one requires UpdatedRowSource to be None or
            // OutputParameters, or Update throws. None also means no values are read back into the
            // rows after the update.
            updateCommand.UpdatedRowSource = UpdateRowSource.None;

            //create an InsertCommand object.
            SqlCommand insertCommand = cnn.CreateCommand();
            // ID is left out, so the database assigns it. With UpdatedRowSource None, the new rows
            // keep no ID in the DataSet after Update.
            insertCommand.CommandText = "INSERT INTO Customers(FirstName, LastName, MiddleInitial) VALUES(@FirstName, @LastName, @MiddleInitial)";

            insertCommand.Parameters.Add(new SqlParameter("@FirstName", SqlDbType.VarChar, 50, "FirstName"));
            insertCommand.Parameters.Add(new SqlParameter("@LastName", SqlDbType.VarChar, 50, "LastName"));
            insertCommand.Parameters.Add(new SqlParameter("@MiddleInitial", SqlDbType.NChar, 1, "MiddleInitial"));

            // The same batching rule applies here as for the UpdateCommand.
            insertCommand.UpdatedRowSource = UpdateRowSource.None;

            //create the SqlDataAdapter object, assigning it our SelectCommand
            SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);

            //assign our UpdateCommand to the SqlDataAdapter
            adapter.UpdateCommand = updateCommand;

            //assign our insertCommand to the SqlDataAdapter
            adapter.InsertCommand = insertCommand;

            //set the Update Batch to 10 commands.
            adapter.UpdateBatchSize = 10;

            //create a DataSet to hold the fetched rows
            DataSet set = new DataSet();

            //fill the DataSet object with the records retrieved. note that we are using "Customers" as our
            //data table name.
            adapter.Fill(set, "Customers");

            //change a record
            set.Tables[0].Rows[0]["FirstName"] = "Modified!";

            //add new record
            DataRow row = set.Tables[0].NewRow();
            row["FirstName"] = "Batch1";
            row["LastName"] = "Batch";
            row["MiddleInitial"] = 'Q';
            set.Tables[0].Rows.Add(row);

            // NewRow must be called again here, because a DataRow already added to a table cannot
            // be added a second time.
            row = set.Tables[0].NewRow();
            row["FirstName"] = "Batch2";
            row["LastName"] = "Batch";
            row["MiddleInitial"] = 'J';
            set.Tables[0].Rows.Add(row);

            //update the database
            adapter.Update(set, "Customers");

            // One modified row and two added rows make three statements, so they go to the server
            // in a single batch of ten.
            Console.WriteLine("Batch update performed.");
            Console.ReadLine();
        }
    }
}
