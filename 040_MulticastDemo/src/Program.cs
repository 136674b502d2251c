using System;

namespace MulticastDemo
{
    class Program
    {
        // Note that 'private' can be omitted here - by default, everything is private
        private delegate void MessagePrintDelegate(string s);

        static void Main(string[] args)
        {
            MessagePrintDelegate mpd1 = new MessagePrintDelegate(PrintMessage);
            MessagePrintDelegate mpd2 = new MessagePrintDelegate(PrintStampedMessage);
            MessagePrintDelegate mpd3 = mpd1 + mpd2;

            // Same as mpd3.Invoke("Hello World");
            mpd3("Hello World");

            // Create a new MessagePrintDelegate referencing the PrintMessage method
            MessagePrintDelegate mpd4 = new MessagePrintDelegate(PrintMessage);

            // Add the mpd3 MessagePrintDelegate instance to this delegate instance (multicast)
            mpd4 += mpd3;
            // Prints the message through PrintMessage twice, then PrintStampedMessage once,
            // because a chain runs its methods in the order they were added.
            mpd4.Invoke("Multicasted!");

            // Remove the mpd1 MessagePrintDelegate instance from the mpd3 delegate instance (multicast)
            mpd3 -= mpd1;

            // Delegates are immutable, so -= builds a new chain for mpd3 and leaves mpd4 still
            // holding the earlier three-method chain.
            mpd3.Invoke("Hello World (again)");

            // Add the new mpd3 MessagePrintDelegate instance (minus PrintMessage) to mpd4 again (multicast). Since mpd4 already
            // contains the original mpd3 MessagePrintDelegate instance, it will now contain multiple mpd3 instances for different
            // functions (totalling 4 methods in the delegate chain)
            mpd4 += mpd3;
            mpd4.Invoke("Really multicasted");

            // Can use the Anonymous method to instantiate a delegate too: no need to declare a missing method!
            MessagePrintDelegate mpd5 = delegate(string s) { Console.WriteLine("[Anonymous] {0}", s); };

            // Appends mpd5 after PrintStampedMessage, so the stamped line prints before the
            // anonymous one.
            mpd3 = mpd3 + mpd5;
            mpd3.Invoke("Hello!");

            // Reflect the contents of the method multicast
            Console.WriteLine("Methods in the mpd3 multicast:");
            // Lists each method separately, in call order, even when the chain was built from
            // other chains.
            foreach (Delegate d in mpd3.GetInvocationList())
            {
                Console.WriteLine("\t{0}", d.Method.Name);
            }
            // Waits for Enter so the output stays visible.
            Console.ReadLine();
        }

        private static void PrintMessage(string s)
        {
            Console.WriteLine(s);
        }

        private static void PrintStampedMessage(string s)
        {
            Console.WriteLine("[{0}] {1}", DateTime.Now.ToShortTimeString(), s);
        }
    }
}
