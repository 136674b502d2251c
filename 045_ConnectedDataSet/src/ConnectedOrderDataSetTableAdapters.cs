/*
 * Moves rows between the database named by the SampleDBConnectionString setting and the two tables
 * of ConnectedOrderDataSet. OrdersTableAdapter keeps one SqlDataAdapter and one connection for its
 * whole life. Each of its fills installs a new select command, clears the table when
 * ClearBeforeFill is set, then fills; Update sends changed rows through the single UPDATE command.
 * OrderItemsTableAdapter builds a fresh adapter and connection for every fill and always clears
 * first.
 */
using System.Data;
using System.Data.SqlClient;
using ConnectedDataSet.Properties;

namespace ConnectedDataSet.ConnectedOrderDataSetTableAdapters
{
    /// <summary>
    /// Fills and updates ConnectedOrderDataSet's Orders through the SampleDBConnectionString setting.
    /// </summary>
    public class OrdersTableAdapter
    {
        private const string SelectOrders =
            "SELECT OrderID, OrderDate, ShipTo, ShipAddress, ShipCity, ShipState, ShipZip FROM Orders";

        private readonly SqlDataAdapter adapter = new SqlDataAdapter();
        private readonly SqlConnection connection = new SqlConnection(Settings.Default.SampleDBConnectionString);

        public OrdersTableAdapter()
        {
            ClearBeforeFill = true;
            SqlCommand update = new SqlCommand(
                "UPDATE Orders SET OrderDate = @OrderDate, ShipTo = @ShipTo, ShipAddress = @ShipAddress, " +
                "ShipCity = @ShipCity, ShipState = @ShipState, ShipZip = @ShipZip WHERE OrderID = @Original_OrderID",
                connection);
            // Each parameter's source column binds it to the row column of that name, and the SET
            // list takes the rows' current values.
            update.Parameters.Add(new SqlParameter("@OrderDate", SqlDbType.DateTime, 8, "OrderDate"));
            update.Parameters.Add(new SqlParameter("@ShipTo", SqlDbType.VarChar, 50, "ShipTo"));
            update.Parameters.Add(new SqlParameter("@ShipAddress", SqlDbType.VarChar, 100, "ShipAddress"));
            update.Parameters.Add(new SqlParameter("@ShipCity", SqlDbType.VarChar, 50, "ShipCity"));
            update.Parameters.Add(new SqlParameter("@ShipState", SqlDbType.VarChar, 2, "ShipState"));
            update.Parameters.Add(new SqlParameter("@ShipZip", SqlDbType.VarChar, 10, "ShipZip"));
            // The key takes the row's Original version, so a row whose OrderID was changed in
            // memory still updates the database row it was loaded from.
            SqlParameter key = new SqlParameter("@Original_OrderID", SqlDbType.Int, 4, "OrderID");
            key.SourceVersion = DataRowVersion.Original;
            update.Parameters.Add(key);
            adapter.UpdateCommand = update;
        }

        public bool ClearBeforeFill { get; set; }

        public int Fill(ConnectedOrderDataSet.OrdersDataTable dataTable)
        {
            return Fill(dataTable, new SqlCommand(SelectOrders, connection));
        }

        public int FillByCity(ConnectedOrderDataSet.OrdersDataTable dataTable, string city)
        {
            SqlCommand select = new SqlCommand(SelectOrders + " WHERE ShipCity = @ShipCity", connection);
            // The city is passed as a parameter rather than spliced into the SQL text, so quotes
            // in it are matched literally.
            select.Parameters.Add(new SqlParameter("@ShipCity", SqlDbType.VarChar, 50)).Value = city;
            return Fill(dataTable, select);
        }

        private int Fill(ConnectedOrderDataSet.OrdersDataTable dataTable, SqlCommand select)
        {
            adapter.SelectCommand = select;
            // When ClearBeforeFill is false, rows merge on the Orders primary key: existing
            // OrderIDs are refreshed and new ones are appended.
            if (ClearBeforeFill)
                dataTable.Clear();
            // Fill opens and closes the connection itself when it is closed. It returns the number
            // of rows added or refreshed.
            return adapter.Fill(dataTable);
        }

        public int Update(ConnectedOrderDataSet.OrdersDataTable dataTable)
        {
            // Only an UPDATE command is set, so any added or deleted row makes Update throw
            // InvalidOperationException.
            return adapter.Update(dataTable);
        }
    }

    /// <summary>
    /// Fills ConnectedOrderDataSet's OrderItems through the SampleDBConnectionString setting.
    /// </summary>
    public class OrderItemsTableAdapter
    {
        public int Fill(ConnectedOrderDataSet.OrderItemsDataTable dataTable)
        {
            SqlDataAdapter adapter = new SqlDataAdapter(
                "SELECT OrderID, SKU, ItemDescription, Price FROM OrderItems",
                new SqlConnection(Settings.Default.SampleDBConnectionString));
            // OrderItems has no key, so refilling without clearing would duplicate every item.
            dataTable.Clear();
            return adapter.Fill(dataTable);
        }
    }
}
