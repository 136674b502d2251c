/*
 * Obtains a TCP remoting proxy for ISharedObject, sends a newly built Customer to it, then asks it
 * for a customer by ID and prints that customer's name, pausing for Enter before exiting.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using SharedLibrary;

namespace TcpClient
{
    class Program
    {
        static void Main(string[] args)
        {
            // Obtain a reference to the remote object
            ISharedObject RemoteObject = (ISharedObject)Activator.GetObject(
            typeof(SharedLibrary.ISharedObject), "tcp://localhost:8080/SharedObject.rem");
            if (RemoteObject == null)
            {
                System.Console.WriteLine("Failed to obtain remote reference.");
                // Waits for Enter so the error message stays visible before the program exits.
                System.Console.ReadLine();
                return;
            }

            Customer newCust = new Customer();
            newCust.ID = "newcust001";
            newCust.FirstName = "John";
            newCust.LastName = "Customer";

            RemoteObject.ProcessCustomer(newCust);

            // Ask for a customer back
            Customer returnCust = RemoteObject.GetCustomer("newcust002");
            // The printed name comes from the object the remote side returned for "newcust002".
            System.Console.WriteLine("Retrieved customer from remote location:  " + returnCust.FirstName + " " + returnCust.LastName);
            System.Console.ReadLine();
        }
    }
}
