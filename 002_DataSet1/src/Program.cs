/*
 * Creates one order row, fills its date and shipping fields, adds it to the Orders table and saves
 * the data set to orders.xml.
 */
using System;

namespace DataSet1
{
    class Program
    {
        static void Main(string[] args)
        {
            OrderDataSet ds = new OrderDataSet();
            OrderDataSet.OrdersRow o = ds.Orders.NewOrdersRow();

            o.OrderDate = DateTime.Now;
            o.ShipTo = "Alex Sample";
            o.ShipAddress = "1 Somewhere Lane";
            o.ShipCity = "Somewhereville";
            o.ShipState = "NY";
            o.ShipZip = "99999";

            ds.Orders.AddOrdersRow(o);

            // The relative path puts the file in the current working directory.
            ds.WriteXml("orders.xml");
        }
    }
}
