/*
 * Loads orders and their items into a typed dataset through two table adapters and prints each
 * order with its items. It then writes a changed ship-to name back, refills the orders by city and
 * prints each remaining order's item count. Last, it prints a total across the dataset.
 */
using System;
using ConnectedDataSet.ConnectedOrderDataSetTableAdapters;

namespace ConnectedDataSet
{
    class Program
    {
        static void Main(string[] args)
        {
            // Create table adapters and fill dataset
            OrdersTableAdapter orders =
                new OrdersTableAdapter();
            OrderItemsTableAdapter items =
                new OrderItemsTableAdapter();
            ConnectedOrderDataSet ds =
                new ConnectedOrderDataSet();
            orders.Fill(ds.Orders);
            items.Fill(ds.OrderItems);

            // Show order and order items
            foreach (ConnectedOrderDataSet.OrdersRow ord in ds.Orders)
            {
                Console.WriteLine(
                    "Order {0} Purchased by {1} on {2}",
                    ord.OrderID,
                    ord.ShipTo,
                    ord.OrderDate.ToShortDateString()
                    );
                // Child rows are found through the dataset relation, so this depends on the
                // OrderItems fill above.
                foreach (var item in ord.GetOrderItemsRows())
                {
                    // The format 00.00 pads to two integer digits and two decimals, so a price of
                    // 5.5 prints as 05.50.
                    Console.WriteLine("\t{0} - {1} for ${2:00.00}",
                        item.SKU, item.ItemDescription, item.Price);
                }
            }

            // Update ship to name
            ds.Orders[0].ShipTo = "Modified User";
            // Update writes back only the rows marked as changed, here the first order.
            orders.Update(ds.Orders);

            // Fill using TableAdapter method to filter data
            orders.ClearBeforeFill = true;
            // With ClearBeforeFill set, the filtered rows replace the Orders table rather than
            // merging into it, while OrderItems keeps every row.
            orders.FillByCity(ds.Orders, "Somewhere");
            Console.WriteLine(
                "Orders filtered by city: Somewhere");
            foreach (ConnectedOrderDataSet.OrdersRow ord in ds.Orders)
            {
                Console.WriteLine(
                    "Order {0} Purchased by {1} on {2} with {3} order items.",
                    ord.OrderID,
                    ord.ShipTo,
                    ord.OrderDate.ToShortDateString(),
                    ord.GetOrderItemsRows().Length
                    );
            }

            // Use import method to compute total orders
            Console.WriteLine(
                "Total sum of all purchases in DataSet: ${0:00.00}",
                ds.SumAllOrders()
                );

            // Waits for Enter so the console output stays visible.
            Console.ReadLine();
        }
    }
}
