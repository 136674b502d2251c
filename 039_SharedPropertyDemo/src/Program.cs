using System;

namespace SharedPropertyDemo
{
   class Program
   {
        static void Main(string[] args)
        {
            // The component's shared counter, not this instance, decides the numbers returned.
            SharedPropLib.SharedPropComponent newobj =
                   new SharedPropLib.SharedPropComponent();
            for(int i = 0; i < 10; i++)
            {
              Console.WriteLine(newobj.GetNextOrderNumber().ToString());
            }
            // Keeps the console open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
