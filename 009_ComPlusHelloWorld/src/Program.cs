/*
 * Creates a HelloWorldComponent, calls HelloWorld on it once, then waits for Enter before exiting.
 */
using System;
using HelloLib;
using System.EnterpriseServices;

namespace ComPlusHelloWorld {
    class Program {
        static void Main(string[] args) {
            HelloWorldComponent obj = new HelloWorldComponent();
            obj.HelloWorld();
            Console.ReadLine();
        }
    }
}
