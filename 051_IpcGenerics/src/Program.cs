/*
 * Hosts a .NET Remoting server on an IPC channel that exposes two closed forms of one generic
 * class, for strings and for DateTime, each at its own URI. Both are SingleCall, so every client
 * call gets a new instance, and serving lasts until Enter is pressed.
 */
using SharedLibrary;
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace IpcGenerics {
    class Program {
        static void Main(string[] args) {
         
            // Ipc Chanel

            IpcChannel channel = new IpcChannel("Generics-Remoting");
            // Registration makes the channel listen; services registered below are reachable only
            // through it.
            ChannelServices.RegisterChannel(channel);

            // Server Generics
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(SharedObjectImplementation<string>), 
                                                               "StringObject.rem", 
                                                               WellKnownObjectMode.SingleCall);

            // Server Generics-2
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(SharedObjectImplementation<DateTime>),
                                                               "DateObject.rem",
                                                               WellKnownObjectMode.SingleCall);

            Console.WriteLine("Multiple objects hosted on channel. Press enter to stop.");
            // Blocking here keeps the process, and with it the hosted objects, alive.
            Console.ReadLine();
        }
    }

    // SharedObjectImplementation with Generic Type Paramater
    public class SharedObjectImplementation<T> : MarshalByRefObject, ISharedObject<T> {
        public SharedObjectImplementation() {
            // Under SingleCall this prints once per remote call.
            Console.WriteLine("Shared Object instantiated: " + this.GetType().ToString());
        }

        public void PrintMessage(T msg) {
            Console.WriteLine("Incoming Message: " + msg.ToString());
        }
}   
}
