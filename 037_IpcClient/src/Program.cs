/*
 * Gets proxies to two remote generic objects over .NET Remoting IPC, sends each one value, then
 * waits for Enter.
 */
using System;
using System.Runtime.Remoting;
using SharedLibrary;

namespace IpcClient
{
    class Program
    {
        static void Main(string[] args)
        {
            string url1 = "ipc://Generics-Remoting/StringObject.rem";
            string url2 = "ipc://Generics-Remoting/DateObject.rem";
            
            // GetObject only builds a proxy, so an unreachable server first fails at the
            // PrintMessage call below.
            ISharedObject<string> stringProxy = (ISharedObject<string>)Activator.GetObject(typeof(ISharedObject<string>), url1);
            ISharedObject<DateTime> dateProxy = (ISharedObject<DateTime>)Activator.GetObject(typeof(ISharedObject<DateTime>), url2);

            stringProxy.PrintMessage("Hello from IPC client");
            dateProxy.PrintMessage(DateTime.Now);

            Console.WriteLine("Remote messages sent.");
            Console.ReadLine();
        }
    }
}
