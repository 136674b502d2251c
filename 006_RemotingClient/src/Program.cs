/*
 * Obtains a proxy for an object another process publishes over named-pipe IPC, then sends it a
 * greeting naming this app domain.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using SharedLibrary;
using System.Runtime.Remoting.Channels.Ipc;
namespace RemotingClient
{
    class Program
    {
        static void Main(string[] args)
        {
            IpcChannel channel = new IpcChannel("sampleapp_client");
            ChannelServices.RegisterChannel(channel, false);
          
            // The URI's port name "sampleapp" and object URI "HostedObject.rem" must match what
            // the host registered.
            ISharedObject sharedObject = (ISharedObject)Activator.GetObject(typeof(ISharedObject), "ipc://sampleapp/HostedObject.rem");
            if (sharedObject == null)
            {
                Console.WriteLine("Failed to establish IPC link");
            }
            else
            {
                sharedObject.PrintMessage("Hello from AppDomain " + AppDomain.CurrentDomain.FriendlyName);
                // Waits for Enter so the console stays open.
                Console.ReadLine();
            }
        }


    }
}
