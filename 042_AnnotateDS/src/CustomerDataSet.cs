/*
 * Builds a read-only typed DataSet of customers and their order histories, and fills it from an
 * XML file while it is being constructed. The constructor creates both tables, links them by
 * CustomerID and only then reads the XML, so the rows go into a schema that already exists. A
 * Customer reaches its history items through that relation. The row-builder overrides of both
 * tables make every loaded row typed.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;

namespace AnnotateDS
{
    /// <summary>
    /// Annotated typed DataSet: the Customers table's rows are typed Customer, and each customer's
    /// rows in OrderHistory are typed OrderHistoryItem. The constructor loads the rows from
    /// CustomerDataSet.xml beside the program.
    /// </summary>
    public class CustomerDataSet : DataSet
    {
        private CustomersDataTable tableCustomers;
        private OrderHistoryDataTable tableOrderHistory;
        private DataRelation relationCustomerOrderHistory;

        public CustomerDataSet()
        {
            DataSetName = "CustomerDataSet";
            tableCustomers = new CustomersDataTable();
            tableOrderHistory = new OrderHistoryDataTable();
            Tables.Add(tableCustomers);
            Tables.Add(tableOrderHistory);
            // With two columns, Relations.Add also creates a unique constraint on
            // Customers.CustomerID and a foreign key on OrderHistory.CustomerID. Duplicate
            // customer IDs, or history rows that name an unknown customer, therefore make loading
            // fail.
            relationCustomerOrderHistory = Relations.Add("CustomerOrderHistory",
                tableCustomers.Columns["CustomerID"], tableOrderHistory.Columns["CustomerID"]);
            // BaseDirectory is the program's folder, not the current directory, so the file is
            // found however the program is started. IgnoreSchema reads only data into the tables
            // defined above and drops anything they don't declare.
            ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomerDataSet.xml"),
                XmlReadMode.IgnoreSchema);
        }

        public CustomersDataTable Customers
        {
            get { return tableCustomers; }
        }

        public class CustomersDataTable : DataTable, IEnumerable
        {
            public CustomersDataTable() : base("Customers")
            {
                Columns.Add("CustomerID", typeof(int));
                Columns.Add("FirstName", typeof(string));
                Columns.Add("LastName", typeof(string));
            }

            /// <summary>
            /// The rows come out as DataRow but are Customer at runtime, so a foreach can declare
            /// Customer as its loop variable.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new Customer(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(Customer);
            }
        }

        public class OrderHistoryDataTable : DataTable
        {
            public OrderHistoryDataTable() : base("OrderHistory")
            {
                Columns.Add("CustomerID", typeof(int));
                Columns.Add("OrderID", typeof(int));
                Columns.Add("TotalPrice", typeof(decimal));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new OrderHistoryItem(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(OrderHistoryItem);
            }
        }

        public class Customer : DataRow
        {
            internal Customer(DataRowBuilder builder) : base(builder)
            {
            }

            public string FirstName
            {
                get { return (string)this["FirstName"]; }
            }

            public string LastName
            {
                get { return (string)this["LastName"]; }
            }

            public OrderHistoryItem[] GetOrderHistory()
            {
                // GetChildRows sizes its array by the child table's GetRowType, which
                // OrderHistoryDataTable overrides, so the cast holds. A customer with no history
                // gives an empty array.
                return (OrderHistoryItem[])GetChildRows("CustomerOrderHistory");
            }
        }

        public class OrderHistoryItem : DataRow
        {
            internal OrderHistoryItem(DataRowBuilder builder) : base(builder)
            {
            }

            public int OrderID
            {
                get { return (int)this["OrderID"]; }
            }

            public decimal TotalPrice
            {
                get { return (decimal)this["TotalPrice"]; }
            }
        }
    }
}
