using System;
using QueuedLibrary;

namespace QueuedLibraryExample
{
    /// <summary>
    /// Example for 022 QueuedLibrary, which nothing else in the project calls: it does what COM+
    /// does when it replays a queued call, calling ProcessData on the component.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            int numData = args.Length > 0 ? int.Parse(args[0]) : 42;
            IQueuedComponent component = new SampleQueuedComponent();
            component.ProcessData(numData);
            Console.WriteLine("Queued call {0} replayed.", numData);
        }
    }
}
