/*
 * Exposes a class to COM whose single method prints a console greeting.
 */
using System;
using System.Runtime.InteropServices;

namespace ComVisibleLibrary
{
    /// <summary>
    /// Marking the type ComVisible(true) exposes it to COM even if the assembly-level default hides
    /// types.
    /// </summary>
    [ComVisible(true)]
    public class ComVisibleClass
    {
        public void DoSomething()
        {
            Console.WriteLine("Hello from within a COM object");
        }
    }
}
