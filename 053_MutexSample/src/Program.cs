/*
 * Ensures only one instance runs by using a named system-wide mutex, then starts 20 threads that
 * each add one to a shared counter under a process-local mutex, waits for them all and prints the
 * total.
 */
using System;
using System.Threading;

namespace MutexSample
{
    class Program
    {
        static int sharedNumber = 42;
        static Mutex localMut = new Mutex();

        static bool isNew;
        /// <summary>
        /// isNew is false when another process already created this named mutex, and initial
        /// ownership is granted only when this call creates it.
        /// </summary>
        static Mutex globalMut = new Mutex(true, "Mutex Demo Global Mutex", out isNew);

        static void Main(string[] args)
        {
            if (!isNew)
            {
                Console.WriteLine("This application is already running, shutting " +
                   "additional instance down.");
                return;
            }

            // Kick off a whole bunch of work that modifies 
            // a shared resource.
            Thread[] threads = new Thread[20];
            for (int i = 0; i < 20; i++)
            {
                Thread theThread = new Thread(DoWork);
                threads[i] = theThread;
                theThread.Start();
            }

            // Wait for all threads to finish.
            foreach (Thread t in threads)
            {
                t.Join();
            }

            // Display the new value.
            Console.WriteLine("All work finished, new value of shared resource " +
               "is {0}", sharedNumber);
            Console.ReadLine();

            // Releases the ownership of the named mutex taken at startup.
            globalMut.ReleaseMutex();
        }

        static void DoWork()
        {
            localMut.WaitOne();

            Console.WriteLine("Accessing protected resource...");
            // The net change is +1 per thread, so 20 threads turn 42 into 62.
            sharedNumber += 2;
            sharedNumber--;

            localMut.ReleaseMutex();
        }
    }
}
