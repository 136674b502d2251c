/*
 * Starts ten threads that each block on one unsignaled event, then sets it after two seconds so
 * all proceed together. Each appends to a shared string under a lock, and Main joins every thread
 * before printing the result.
 */
using System;
using System.Threading;

namespace ThreadEvents
{
    class Program
    {
        /// <summary>
        /// Being manual-reset, one Set releases every waiting thread and stays signaled, so late
        /// arrivals also pass.
        /// </summary>
        static ManualResetEvent mre = new ManualResetEvent(false);
        static string sharedResource = "Shared.";
        static readonly object sharedResourceLock = new object();


        static void Main(string[] args)
        {
            Thread[] myThreads = new Thread[10];

            Console.WriteLine("Queueing up threads...");
            for (int i = 0; i < 10; i++)
            {
                Thread t = new Thread(DoWork);
                myThreads[i] = t;
                t.Start();
            }
            Thread.Sleep(TimeSpan.FromSeconds(2));
            Console.WriteLine("Threads should be lined up, about to signal them to go.");

            mre.Set();

            foreach (Thread t in myThreads)
            {
                t.Join();
            }
            Console.WriteLine("Work's all done, work result: {0}", sharedResource);
            Console.ReadLine();
        }

        static void DoWork()
        {
            mre.WaitOne();

            lock (sharedResourceLock)
            {
                Console.WriteLine("Work was able to be performed.");
                // The lock keeps concurrent appends from being lost, so the result gains exactly
                // ten suffixes.
                sharedResource += " modified.";
            }


        }
    }
}
