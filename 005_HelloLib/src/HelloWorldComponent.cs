/*
 * Defines a COM+ serviced component whose single method writes one greeting line to the console.
 */
using System.EnterpriseServices;

namespace HelloLib {
    public class HelloWorldComponent : ServicedComponent {
        public HelloWorldComponent() {}

        public void HelloWorld() {
            System.Console.WriteLine("Hello world from within a COM+ component!");
        }
    }
}
