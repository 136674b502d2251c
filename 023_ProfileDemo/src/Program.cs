/*
 * Fills a list with ten thousand strings from "Hello 0" to "Hello 9999", then joins them into one
 * string by repeated concatenation.
 */
using System.Collections.Generic;

namespace ProfileDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            List<string> vs = new List<string>();

            for (int i = 0; i < 10000; i++)
            {
                string s = "Hello";
                s += " ";
                s += i; // Implicit conversion
                vs.Add("Hello " + i);
            }

            string s2 = string.Empty;
            for (int i = 0; i < vs.Count; i++)
            {
                // Strings are immutable, so each += copies the whole accumulated text, and total
                // work grows quadratically with the list length.
                s2 += vs[i];
            }
        }
    }
}
