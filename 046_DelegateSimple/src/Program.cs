/*
 * Demonstrates delegates by binding static methods to delegate types and calling them. Main prints
 * a random count through one delegate, then passes a print delegate into a looping method that
 * reports progress through it. After a console line is read, it binds methods with a derived
 * return type or a base parameter type.
 */
using System;

namespace DelegateSimple
{
    class Program
    {
        public delegate void MessagePrintDelegate(string msg);
        /// <summary>
        /// GetCount takes object parameters, yet parameter contravariance lets it bind here.
        /// </summary>
        delegate int GetCountDelegate(Person obj1, Person obj2);
        delegate Person GetPersonDelegate();
        
        protected delegate void LongRunningDelegate(MessagePrintDelegate mpCallBack);

        static void Main(string[] args)
        {
            MessagePrintDelegate MPD = new MessagePrintDelegate(PrintMessage);

            GetCountDelegate GCD = new GetCountDelegate(GetCount);
            int result1 = GCD(new Person(), new Person());
            Console.WriteLine("Count received {0}", result1);

            LongRunningDelegate LRD = new LongRunningDelegate(LongRunningMethod);

            // Each progress report from the loop goes through MPD, so PrintMessage writes it with
            // a time stamp.
            LRD(MPD);

            Console.ReadLine();

            /*
             * Covariance and Contravariance with delegates.
             */

            // Covariance
            GetPersonDelegate GPD = new GetPersonDelegate(GetPerson);
            // GetContact returns Contact, which return covariance accepts for a Person-returning
            // delegate.
            GetPersonDelegate GCD1 = new GetPersonDelegate(GetContact);

            // Contravariance
            Contact c1 = new Contact();
            Person p1 = new Person();

            int result2 = GCD(p1, p1);
            int result3 = GCD(c1, c1);
        }

        static void LongRunningMethod(MessagePrintDelegate mpd)
        {
            for (int i = 0; i < 99; i++)
            {
                // i runs 0 to 98, so this prints ten reports, 0% through 90%.
                if (i % 10 == 0)
                {
                    mpd(string.Format("Making progress. {0}% Complete.", i));
                }
            }
        }

        static int GetCount(object obj1, object obj2)
        {
            Random RandGen = new Random();
            return RandGen.Next();
        }

        static void PrintMessage(string msg)
        {
            Console.WriteLine("[{0}] {1}", DateTime.Now.ToShortTimeString(), msg);
        }

        static Person GetPerson()
        {
            return null;
        }

        static Contact GetContact()
        {
            return null;
        }

    }

    class Person
    {

    }

    class Contact : Person
    {

    }
}
