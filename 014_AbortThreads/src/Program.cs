using System;
using System.Threading;

namespace AbortThreads
{
  class Program
  {
    // Abort causes a ThreadAbortException to occur within the target thread

    // Calling Thread.ResetAbort() inside the catch cancels the pending abort,
    //   so the exception is not rethrown at the end of the catch block

    // Explicitly catching ThreadAbortException is discouraged, unless you rethrow or call ResetAbort
    //   Prefer letting the thread's delegate complete normally
    static void Main(string[] args)
    {
      // Naming the main thread lets PrintMessage tag its output; an unnamed thread's Name is null,
      // so the tag would print empty.
      Thread.CurrentThread.Name = "MAIN" ;

      PrintMessage("Application Started.") ;

      var t = new Thread(DoWork) ; t.Name = "WORKER" ;
      t.Start() ;

      Console.WriteLine("Press Enter to Abort the Thread!") ;
      Console.ReadLine() ;
      t.Abort() ;      // Abort the thread
      Console.WriteLine("Thread abort signal sent.") ;

      // Second ReadLine keeps the process open so the worker's report can appear.
      Console.ReadLine() ;
    }

    static void PrintMessage(string msg)
    {
      Console.WriteLine("[{0}] {1}", Thread.CurrentThread.Name, msg) ;
    }

    static void DoWork() 
    {
      try 
      {
        // code that can be aborted
        while (true) {
          Console.Write("...");
          // Sleep is where the abort usually lands.
          Thread.Sleep (100);
        }
      }
      catch (Exception e)
      {
        // Abort raises a ThreadAbortException in the aborted thread; cancel it here and report it
        Thread.ResetAbort();
        
        // Reached only after ResetAbort, so the worker lives on to report; e is the
        // ThreadAbortException.
        PrintMessage("Trapped: " + e.ToString());
      }
    }

  }
}
