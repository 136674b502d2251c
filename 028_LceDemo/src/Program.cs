/*
 * Passes a greeting to the library's MessageEvent.EventMessage, then waits for input before
 * exiting.
 */
using System;

namespace LceDemo
{
    class Program
    {
        static void Main(string[] args)
        {            
            Console.WriteLine("Triggering Loosely Coupled Event.");
            LceDemoLibrary.MessageEvent msg = new LceDemoLibrary.MessageEvent();
            msg.EventMessage("Hello from the Console Application");
            // Blocks until Enter so the console output stays visible.
            Console.ReadLine();
        }
    }
}
