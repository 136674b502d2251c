using MoreTrustedAssembly;

namespace ImperativeSecurity
{
    class Program
    {
        static void Main(string[] args)
        {
            Class1 c1 = new Class1();
            // No try/catch here, so any exception from CreateFile ends Main.
            c1.CreateFile();
        }
    }
}
