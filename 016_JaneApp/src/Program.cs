/*
 * Loads an RSA key from an XML file, decrypts a data file's whole contents as one block, and
 * prints the plaintext as ASCII.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace JaneApp
{
    class Program
    {
        static void Main(string[] args)
        {
            // load the private key
            StreamReader sr = File.OpenText(@"..\..\..\..\JanesKey.xml");
            string XmlString = sr.ReadToEnd();
            sr.Close();
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            // The key must be loaded before Decrypt, and its XML must hold the private parameters
            // or decryption fails.
            rsa.FromXmlString(XmlString);

            // open filestreams
            FileStream fsin =
              new FileStream(@"..\..\..\..\MessageToJane.dat", FileMode.Open);
            
            //read the encrypted bytes
            byte[] encryptedBytes = new byte[fsin.Length];
            // The file is one RSA block with PKCS#1 v1.5 padding, so it must match the modulus
            // size, e.g. 128 bytes for a 1024-bit key.
            fsin.Read(encryptedBytes, 0, (int)fsin.Length);
            //decrypt the bytes
            byte[] plainbytes = rsa.Decrypt(
              encryptedBytes, false);
            //close the file
            fsin.Close();
            // display the decrypted plaintext
            Console.WriteLine(Encoding.ASCII.GetString(plainbytes));
            // Keeps the console open until Enter.
            Console.ReadLine();
        }
    }
}
