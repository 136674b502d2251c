/*
 * Attaches the current Windows user to the thread as its principal, then runs role demands against
 * it and prints a message only when the last one fails.
 */
using System.Security.Principal;
using System.Security.Permissions;

namespace ImperativeIdentity
{
    class Program
    {
        static void Main(string[] args)
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            // Must come before the demands, which check Thread.CurrentPrincipal.
            System.Threading.Thread.CurrentPrincipal = new WindowsPrincipal(identity);

            System.Console.WriteLine(identity.Name);
            System.Console.WriteLine(System.Threading.Thread.CurrentPrincipal.Identity.Name);

            PrincipalPermission p1 = new PrincipalPermission(null, @"Administrators", true);
            // A null name matches any user, and a failed demand throws an uncaught
            // SecurityException.
            p1.Demand();

            PrincipalPermission p2 = new PrincipalPermission(null, @"Users", true);
            // The union passes if either role is held.
            p1.Union(p2).Demand();

            try
            {
                PrincipalPermission p3 = new PrincipalPermission(null, @"Secret Club Members");
                p3.Demand();
            }
            catch (System.Security.SecurityException)
            {
                System.Console.WriteLine("You do not have access to the secret club.");
            }
            
            System.Console.ReadLine();
        }
    }
}
