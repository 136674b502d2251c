using System;
using System.Threading;

namespace ReadWriteLockDemo
{
    internal class Program
    {
        // Define the shared resource.
        private static int sharedResource = 42;

        // Define the number of timeouts.
        private static int numTimeouts;

        // Define the ReaderWriterLock.
        private static readonly ReaderWriterLock rwl = new ReaderWriterLock();

        private static void Main(string[] args)
        {
            // Create some threads to update and read the shared resource.

            // Create ten threads to update the shared resource.
            Thread[] updateThreads = new Thread[10];
            for (int i = 0; i < 10; i++)
            {
                // All writers start before any reader, so readers often queue behind held writer
                // locks.
                updateThreads[i] = new Thread(DoWrite);
                updateThreads[i].Start();
            }

            // Create 40 threads to read the shared resource.
            Thread[] threads = new Thread[40];
            for (int i = 0; i < 40; i++)
            {
                threads[i] = new Thread(DoRead);
                threads[i].Start();
            }

            // Join all the threads.
            foreach (Thread thread in updateThreads)
            {
                thread.Join();
            }

            foreach (Thread thread in threads)
            {
                thread.Join();
            }

            // Every thread has been joined by now, so numTimeouts can be read without further
            // synchronization.
            Console.WriteLine("All work finished, only {0} timeouts.", numTimeouts);
            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }

        /// <summary>
        /// A timed-out AcquireWriterLock throws ApplicationException, caught below and counted
        /// instead of ending the thread.
        /// </summary>
        private static void DoWrite()
        {
            try
            {
                // Acquire a writer lock.
                rwl.AcquireWriterLock(100);
                // The inner try/finally sits inside the timeout catch so the release runs only
                // after the acquire succeeded; releasing a lock never acquired would throw.
                try
                {
                    // It's safe for this thread to write to the shared resource.
                    Interlocked.Increment(ref sharedResource);
                    // Holding the writer lock for 15 ms makes waiting threads likely to exceed
                    // their 100 ms timeout, which is what produces a nonzero timeout count.
                    Thread.Sleep(15);
                }
                finally
                {
                    // Release the lock.
                    rwl.ReleaseWriterLock();
                }
            }
            catch (ApplicationException)
            {
                // The writer lock request timed out.
                Interlocked.Increment(ref numTimeouts);
            }
        }

        private static void DoRead()
        {
            try
            {
                // Acquire a reader lock.
                rwl.AcquireReaderLock(100);
                try
                {
                    // It's safe for this thread to read from the shared resource.
                    Console.WriteLine("Inspecting shared value {0}", sharedResource);
                }
                finally
                {
                    // Release the lock.
                    rwl.ReleaseReaderLock();
                }
            }
            catch (ApplicationException)
            {
                // The reader lock request timed out.
                Interlocked.Increment(ref numTimeouts);
            }
        }
    }
}
