using System;

namespace SecondaryCode
{
    /// <summary>
    /// Deriving from MarshalByRefObject makes callers in another domain get a proxy, so DoWork runs
    /// inside the domain where the object was created.
    /// </summary>
    public class AppDomainWorker:MarshalByRefObject //must inherit, to work with remote appdomains
    {

		//do not use any Parameters that are not serializable
		public void DoWork ()
        {
            Console.WriteLine("[{0}] Doing some work.",AppDomain.CurrentDomain.FriendlyName );
            // GetData returns null when "THEVALUE" was never set on this domain, and the line then
            // prints an empty value.
            Console.WriteLine("[{0}] Domain-Wide value is {1}", AppDomain.CurrentDomain.FriendlyName, AppDomain.CurrentDomain.GetData("THEVALUE"));
            
			Console.WriteLine ("This domain currently has {0} Assemblies loaded." , AppDomain.CurrentDomain.GetAssemblies().Length .ToString () );
			// Takes a fresh list, so the names printed can differ from the count above if an
			// assembly loads in between.
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies ()) 
			{
				Console.WriteLine ("\t{0}" , a.GetName ().Name);
			}
        }

    }
}
