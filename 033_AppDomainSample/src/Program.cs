using System;

namespace AppDomainSample
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("[{0}] Main Application starting.",
                System.AppDomain.CurrentDomain.FriendlyName);

            // Counted before the worker domain exists, so only assemblies in the main domain are
            // included.
            Console.WriteLine("Main AppDomain has {0} Assemblies Loaded.",
                System.AppDomain.CurrentDomain.GetAssemblies().Length.ToString());

            // Create plug-in appdomain.
            System.AppDomain appDomain = System.AppDomain.CreateDomain("WorkerDomain");

            // Pass Data into WorkerDomain
            appDomain.SetData("THEVALUE", "How much would could a woodchuck chuck...");

            // Load an Assembly and Create an Instance of a Class into the
            // worker domain.
            SecondaryCode.AppDomainWorker sc = (SecondaryCode.AppDomainWorker)appDomain.CreateInstanceFromAndUnwrap("SecondaryCode.dll",
                "SecondaryCode.AppDomainWorker");

            // Must run before the Unload below, because unloading discards the worker domain and
            // everything loaded into it, including the value set under THEVALUE.
            sc.DoWork();

            // UNLOAD the SANDBOX
            AppDomain.Unload(appDomain);

            // Allow any console output to complete
            Console.ReadLine();
        }
    }
}
