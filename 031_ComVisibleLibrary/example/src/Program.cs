using ComVisibleLibrary;

namespace ComVisibleLibraryExample
{
    /// <summary>
    /// Example caller of 031 ComVisibleLibrary, which nothing else in the project calls.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            new ComVisibleClass().DoSomething();
        }
    }
}
