/*
 * Entry point that builds one HelloWorldWriter from the referenced assembly and calls CreateFile
 * on it, ignoring args.
 */
using MoreTrustedAssembly;

namespace ImperativeSecurity
{
    class Program
    {
        static void Main(string[] args)
        {
            HelloWorldWriter c1 = new HelloWorldWriter();
            c1.CreateFile();
        }
    }
}
