/*
 * Prints reflection details about the running assembly, then loads a second assembly from the
 * application base directory and lists its type names. It waits for Enter before exiting.
 */
using System;
using System.Reflection;

namespace AssemblyDemo1
{
    class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            Assembly thisAssem = Assembly.GetExecutingAssembly();
            Console.WriteLine("Current Assembly {0} loaded from {1}",
                 thisAssem.GetName().Name, thisAssem.Location);
            Console.WriteLine("\nLoaded from the Global Assembly Cache? {0}",
                      thisAssem.GlobalAssemblyCache);

            Console.WriteLine("This Assembly requires version {0} of the runtime",
                         thisAssem.ImageRuntimeVersion);
            // LoadFile needs an absolute path, built here from the base directory; it throws if
            // the file is absent.
            Assembly a = Assembly.LoadFile(AppDomain.CurrentDomain.BaseDirectory +
                                "\\SampleAssembly.DLL");
            Console.WriteLine("Other Assembly: {0}", a.GetName().Name);
            Console.WriteLine("Types contained in {0}", a.GetName().Name);

            // GetTypes includes non-public types and throws ReflectionTypeLoadException if any
            // type cannot load.
            Type[] Types = a.GetTypes();

            foreach (Type type in Types)
            {
                Console.WriteLine(type.Name);
            }
            // Keeps the console open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
