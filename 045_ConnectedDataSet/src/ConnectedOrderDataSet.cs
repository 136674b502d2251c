/*
 * Builds a typed DataSet that pairs Orders with OrderItems, linked by OrderID. Orders has a
 * primary key and items have none. An order reaches its items through GetOrderItemsRows, and
 * SumAllOrders totals every item price in the set, whichever order the items belong to. Each table
 * overrides its row builder and row type, so indexer results, enumerated rows and child-row arrays
 * all come out typed.
 */
using System;
using System.Collections;
using System.Data;

namespace ConnectedDataSet
{
    /// <summary>
    /// Typed DataSet over SampleDB's Orders and OrderItems, joined by OrderID.
    /// </summary>
    public class ConnectedOrderDataSet : DataSet
    {
        private OrdersDataTable tableOrders;
        private OrderItemsDataTable tableOrderItems;

        public ConnectedOrderDataSet()
        {
            DataSetName = "ConnectedOrderDataSet";
            tableOrders = new OrdersDataTable();
            tableOrderItems = new OrderItemsDataTable();
            Tables.Add(tableOrders);
            Tables.Add(tableOrderItems);
            // A relation only, with no constraint, so the orders can be refilled while their items stay.
            Relations.Add(new DataRelation("FK_OrderItems_Orders", tableOrders.Columns["OrderID"],
                tableOrderItems.Columns["OrderID"], false));
        }

        public OrdersDataTable Orders
        {
            get { return tableOrders; }
        }

        public OrderItemsDataTable OrderItems
        {
            get { return tableOrderItems; }
        }

        /// <summary>
        /// The total of all purchases (order items) in the data set.
        /// </summary>
        public decimal SumAllOrders()
        {
            // Sum over no rows gives DBNull, hence the check. With two items priced 10.50 and
            // 4.50, the result is 15.00. The empty filter includes every row.
            object sum = tableOrderItems.Compute("Sum(Price)", "");
            return sum is DBNull ? 0 : (decimal)sum;
        }

        public class OrdersDataTable : DataTable, IEnumerable
        {
            public OrdersDataTable() : base("Orders")
            {
                // OrderID has no auto-increment, so keys come only from the filled data. Adding a
                // second row with the same OrderID throws ConstraintException. A Fill that does
                // not clear first refreshes the rows whose key already exists instead of adding
                // them again.
                DataColumn id = Columns.Add("OrderID", typeof(int));
                Columns.Add("OrderDate", typeof(DateTime));
                Columns.Add("ShipTo", typeof(string));
                Columns.Add("ShipAddress", typeof(string));
                Columns.Add("ShipCity", typeof(string));
                Columns.Add("ShipState", typeof(string));
                Columns.Add("ShipZip", typeof(string));
                PrimaryKey = new DataColumn[] { id };
            }

            public OrdersRow this[int index]
            {
                // Valid indexes run from 0 to Rows.Count - 1; any other index throws
                // IndexOutOfRangeException.
                get { return (OrdersRow)Rows[index]; }
            }

            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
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

        public class OrderItemsDataTable : DataTable
        {
            public OrderItemsDataTable() : base("OrderItems")
            {
                // No key is set here, so one order may have any number of items. Items may also be
                // present without their order.
                Columns.Add("OrderID", typeof(int));
                Columns.Add("SKU", typeof(string));
                Columns.Add("ItemDescription", typeof(string));
                Columns.Add("Price", typeof(decimal));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new OrderItemsRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(OrderItemsRow);
            }
        }

        public class OrdersRow : DataRow
        {
            internal OrdersRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int OrderID
            {
                get { return (int)this["OrderID"]; }
            }

            public DateTime OrderDate
            {
                get { return (DateTime)this["OrderDate"]; }
            }

            public string ShipTo
            {
                get { return (string)this["ShipTo"]; }
                // ShipTo is the only column with a setter. Setting it marks the row Modified,
                // which is the state OrdersTableAdapter.Update sends to the database.
                set { this["ShipTo"] = value; }
            }

            public OrderItemsRow[] GetOrderItemsRows()
            {
                // GetChildRows matches on OrderID through the constraint-free relation and sizes
                // its array by OrderItemsDataTable.GetRowType. An order with no items gives an
                // empty array.
                return (OrderItemsRow[])GetChildRows("FK_OrderItems_Orders");
            }
        }

        public class OrderItemsRow : DataRow
        {
            internal OrderItemsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string SKU
            {
                get { return (string)this["SKU"]; }
            }

            public string ItemDescription
            {
                get { return (string)this["ItemDescription"]; }
            }

            public decimal Price
            {
                get { return (decimal)this["Price"]; }
            }
        }
    }
}
