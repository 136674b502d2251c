/*
 * Runs a fixed 10000-step loop and raises OnNotifyProgress periodically with a percentage.
 */
namespace EventSample
{
    class LongTask
    {
        public delegate void NotifyProgressDelegate(ProgressArgs pa);

        public event NotifyProgressDelegate OnNotifyProgress;

        public void PerformTask()
        {
            for (int mainLoop = 0; mainLoop < 10000; mainLoop++)
            {
                // Fires every 100 steps, so step 2500 reports 25 and the last report is 99.
                if (mainLoop % 100 == 0)
                    OnNotifyProgress(new ProgressArgs(mainLoop / 100));
            }
        }
    }
}
