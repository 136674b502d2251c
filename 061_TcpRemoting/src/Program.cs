/*
 * Hosts one SharedObject over .NET Remoting on TCP port 8080 at the URI SharedObject.rem, and
 * Singleton mode sends every client call to that one instance.
 */
using System;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using SharedLibrary;

namespace TcpRemoting
{
    class Program
    {
        static void Main(string[] args)
        {
            TcpChannel chan = new TcpChannel(8080);
            ChannelServices.RegisterChannel(chan, false);
            RemotingConfiguration.RegisterWellKnownServiceType(
                        typeof(SharedObject), "SharedObject.rem", WellKnownObjectMode.Singleton);

            Console.WriteLine("Remoting host started. Press enter to stop.");
            // Blocking here keeps the process and its channel alive, so the service ends when
            // Enter is pressed.
            Console.ReadLine();
        }
    }

    public class SharedObject : MarshalByRefObject, ISharedObject
    {
        public void ProcessCustomer(Customer cust)
        {
            // The customer's ID is only logged on the host console.
            Console.WriteLine("Processing customer " + cust.ID);
        }

        public override object InitializeLifetimeService()
        {
            // never expires lifetime lease
            return null;
        }

        public Customer GetCustomer(string ID)
        {
            // Each call builds a new Customer that echoes the given ID with fixed names, so
            // nothing is stored between calls.
            Customer cust = new Customer();
            cust.ID = ID;
            cust.FirstName = "Auto";
            cust.LastName = "Generated";
            return cust;
        }
    }
}
