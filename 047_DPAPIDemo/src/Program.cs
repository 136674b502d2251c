using System;
using System.Text;
using System.Security.Cryptography;

namespace DPAPIDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            //1. ProtectMemory Demo
            //The SameLogon scope allows any process running in the same logon session to decrypt the data.
            string Original1 = "aaaabbbbccccdddd";
            // ProtectedMemory needs a length that is a multiple of 16 bytes, and these 16 ASCII
            // characters give exactly 16.
            byte[] Info1 = Encoding.ASCII.GetBytes(Original1);
            // This encrypts the array in place, so the next line prints ciphertext.
            ProtectedMemory.Protect(Info1, MemoryProtectionScope.SameLogon);
            Console.WriteLine(Encoding.ASCII.GetString(Info1));
            ProtectedMemory.Unprotect(Info1, MemoryProtectionScope.SameLogon);
            Console.WriteLine(Encoding.ASCII.GetString(Info1));

            //2. ProtectData Demo
            //The CurrentUser scope means only processes running under the current user can decrypt the data.
            string Original2 = "The purple turtle flies coach at dawn...";
            byte[] Info2 = Encoding.ASCII.GetBytes(Original2);
            byte[] Entropy = new byte[] { 1, 2, 3, 4, 5, 6 };//additional entropy data could be added to make it more obfuscated
            // Unprotect only succeeds when given these same entropy bytes and scope.
            byte[] ProtectedBytes = ProtectedData.Protect(Info2, Entropy, DataProtectionScope.CurrentUser);
            Console.WriteLine("Protected byte array:");
            // These are encrypted bytes, so they print as unreadable characters.
            Console.WriteLine(Encoding.ASCII.GetString(ProtectedBytes));
            byte[] PlainData = ProtectedData.Unprotect(ProtectedBytes, Entropy, DataProtectionScope.CurrentUser);
            Console.WriteLine("Unprotected/Decrypted Data:");
            Console.WriteLine(Encoding.ASCII.GetString(PlainData));

            // Waits for Enter so the console window stays open.
            Console.ReadLine();

        }
    }
}
