using System;
using SecureLibrary;

namespace SecureLibraryExample
{
    /// <summary>
    /// Example caller of 029 SecureLibrary, which nothing else in the project calls.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            SecretWordProvider provider = new SecretWordProvider();
            Console.WriteLine("The secret word is {0}", provider.GetSecretWord());
        }
    }
}
