/*
 * Prints each customer in a new CustomerDataSet by name, followed by that customer's order history
 * with one indented line per order.
 */
using System;

namespace AnnotateDS
{
    class Program
    {
        static void Main(string[] args)
        {
            CustomerDataSet customerDS= new CustomerDataSet();
            foreach(CustomerDataSet.Customer customer in customerDS.Customers)
            {
                Console.WriteLine ("Customer {0} {1}", customer.FirstName, customer.LastName);
                Console.WriteLine ("Order History:");
                foreach(CustomerDataSet.OrderHistoryItem historyItem in customer.GetOrderHistory())
                {
                    // The 00.00 format keeps at least two integer digits and two decimals, so a
                    // total of 5.5 prints as $05.50.
                    Console.WriteLine("\t{0} - ${1:00.00}",
                         historyItem.OrderID, historyItem.TotalPrice);
                }
            }
        }
    }
}
