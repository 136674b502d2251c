namespace RunThreads
{
    using System;
    using System.Threading;

    internal class Program
    {
        private static void Main(string[] args)
        {
            // A thread's Name can be set only once; a second assignment throws.
            Thread.CurrentThread.Name = "MAIN";
            Console.WriteLine("[{0}] Hello.", Thread.CurrentThread.Name);

            // This is worth repeating; if there is not explicit contract
            // for a delegate, simply pass in the name of the method as usual.

            Thread worker = new Thread(new ThreadStart(WorkerMethod));
            // Set before Start so the worker's first line already prints this name.
            worker.Name = "WORKER";
            Console.WriteLine("[{0}] Created the new worker thread, {1}", Thread.CurrentThread.Name, worker.Name);
            worker.Start();

            // Spins until the worker ends, so the finish message always follows all twenty work
            // lines.
            while (worker.IsAlive)
            {
            }

            Console.WriteLine("Looks like the worker thread finished its job.");
            Console.ReadLine();
        }

        private static void WorkerMethod()
        {
            for (int count = 0; count < 20; count++)
            {
                Console.WriteLine("[{0}] Doing some work.", Thread.CurrentThread.Name);
            }
        }
    }
}
