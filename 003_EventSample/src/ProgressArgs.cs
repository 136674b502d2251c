/*
 * Carries a single whole-number percentage from the task to its event handlers.
 */
namespace EventSample
{
    class ProgressArgs
    {
        public int PercentComplete;

        public ProgressArgs(int pctComplete)
        {
            PercentComplete = pctComplete;
        }
    }
}
