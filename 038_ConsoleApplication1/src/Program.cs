/*
 * Times two 300000-iteration loops with DateTime.Now ticks, one boxing each int into an object and
 * one only copying it, and prints both elapsed counts.
 */
using System;

namespace ConsoleApplication1
{
    class Program
    {
        static void Main(string[] args)
        {
            // Ticks are 100-nanosecond units, but the clock may update less often, so a short loop
            // can report 0.
            long processorStart = DateTime.Now.Ticks;
            int loopVariable = 0;
            while (loopVariable < 300000)
            {
                 object i = loopVariable; // boxing of int type
                 loopVariable++;
            }
            long processorEnd = DateTime.Now.Ticks;
            Console.WriteLine("Ticks for boxing loop : " + (processorEnd - processorStart));

            processorStart = DateTime.Now.Ticks;
            for (int j = 0; j < 300000; j++) // no boxing
            {
                int i = j;
            }
            processorEnd = DateTime.Now.Ticks;
            Console.WriteLine("Ticks for non-boxing loop : " + (processorEnd - processorStart));

            // Holds the console open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
