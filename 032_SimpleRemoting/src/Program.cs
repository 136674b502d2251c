/*
 * Hosts one shared HostedObject over a local IPC channel named "sampleapp" so other processes can
 * call PrintMessage through ISharedObject, until Enter is pressed.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using SharedLibrary;

namespace SimpleRemoting
{
    class Program
    {
        static void Main(string[] args)
        {
            IpcChannel channel = new IpcChannel("sampleapp");
            ChannelServices.RegisterChannel(channel, false);

            // Singleton mode sends every client call to one instance.
            RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(HostedObject), "HostedObject.rem", 
                WellKnownObjectMode.Singleton);

            Console.WriteLine("Remoting host activated... Press enter to stop.");
            // Blocking here keeps the process, and so the channel, alive.
            Console.ReadLine();
        }        
    }

    /// <summary>
    /// MarshalByRefObject gives clients a proxy, so PrintMessage runs and prints in this host
    /// process.
    /// </summary>
    public class HostedObject : MarshalByRefObject, ISharedObject
    {
        public void PrintMessage(string msg)
        {
            Console.WriteLine(
                "Message Printed from AppDomain:  " 
                + AppDomain.CurrentDomain.FriendlyName);

            Console.WriteLine("Message: " + msg);
        }
    }
}
