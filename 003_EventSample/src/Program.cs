/*
 * Subscribes a console-printing handler to LongTask's progress event before running the task, so
 * each report prints one line, then waits for Enter.
 */
using System;

namespace EventSample {
    class Program {
        static void Main(string[] args) {
            var lt = new LongTask();
            lt.OnNotifyProgress += new LongTask.NotifyProgressDelegate(lt_OnNotifyProgress);
            lt.PerformTask();
            Console.ReadLine();
        }

        private static void lt_OnNotifyProgress(ProgressArgs pa) {
            Console.WriteLine("Progress on Long Task Completed. {0}% Complete.", pa.PercentComplete);
        }
    }
}
