/*
 * Builds a typed DataSet with a single Orders table whose rows come out as OrdersRow objects with
 * typed accessors. The constructor creates and registers the table, so Orders is usable as soon as
 * the set exists. NewOrdersRow gets its OrdersRow through the table's NewRowFromBuilder override,
 * and AddOrdersRow attaches the row. OrderID is an auto-increment primary key, so callers never
 * assign it.
 */
using System;
using System.Data;

/// <summary>
/// Typed DataSet with the Orders table of SampleDB. Shared by 002 DataSet1 and 025 PopulateTypedDS.
/// </summary>
public class OrderDataSet : DataSet
{
    private OrdersDataTable tableOrders;

    public OrderDataSet()
    {
        DataSetName = "OrderDataSet";
        tableOrders = new OrdersDataTable();
        Tables.Add(tableOrders);
    }

    public OrdersDataTable Orders
    {
        get { return tableOrders; }
    }

    public class OrdersDataTable : DataTable
    {
        public OrdersDataTable() : base("Orders")
        {
            DataColumn id = Columns.Add("OrderID", typeof(int));
            // A seed of 1 and the default step of 1 number new rows 1, 2, 3 and so on.
            id.AutoIncrement = true;
            id.AutoIncrementSeed = 1;
            Columns.Add("OrderDate", typeof(DateTime));
            Columns.Add("ShipTo", typeof(string));
            Columns.Add("ShipAddress", typeof(string));
            Columns.Add("ShipCity", typeof(string));
            Columns.Add("ShipState", typeof(string));
            Columns.Add("ShipZip", typeof(string));
            PrimaryKey = new DataColumn[] { id };
        }

        public OrdersRow NewOrdersRow()
        {
            // NewRow calls NewRowFromBuilder, so this cast holds only while that override returns
            // OrdersRow.
            return (OrdersRow)NewRow();
        }

        public void AddOrdersRow(OrdersRow row)
        {
            Rows.Add(row);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new OrdersRow(builder);
        }

        protected override Type GetRowType()
        {
            return typeof(OrdersRow);
        }
    }

    public class OrdersRow : DataRow
    {
        internal OrdersRow(DataRowBuilder builder) : base(builder)
        {
        }

        public DateTime OrderDate
        {
            // Each accessor's cast throws InvalidCastException while the column still holds
            // DBNull, for example on a fresh row before OrderDate is set.
            get { return (DateTime)this["OrderDate"]; }
            set { this["OrderDate"] = value; }
        }

        public string ShipTo
        {
            get { return (string)this["ShipTo"]; }
            set { this["ShipTo"] = value; }
        }

        public string ShipAddress
        {
            get { return (string)this["ShipAddress"]; }
            set { this["ShipAddress"] = value; }
        }

        public string ShipCity
        {
            get { return (string)this["ShipCity"]; }
            set { this["ShipCity"] = value; }
        }

        public string ShipState
        {
            get { return (string)this["ShipState"]; }
            set { this["ShipState"] = value; }
        }

        public string ShipZip
        {
            get { return (string)this["ShipZip"]; }
            set { this["ShipZip"] = value; }
        }
    }
}
