/*
 * Reads an RSA key from an XML file, encrypts a fixed ASCII message with it, and writes the raw
 * ciphertext to a file.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace JohnSend
{
    class Program
    {
        static void Main(string[] args)
        {
            //Read XML
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            StreamReader sr = File.OpenText(@"..\..\..\..\JanesKey.xml");
            string s = sr.ReadToEnd();
            sr.Close();
            rsa.FromXmlString(s); // Initialise with xml

            string ms = @"Hey Jane, this is John. How are things?";

            // Passing false selects PKCS#1 v1.5 padding, so the message may be at most the key
            // length minus 11 bytes.
            byte[] enc = rsa.Encrypt(Encoding.ASCII.GetBytes(ms), false);

            // FileMode.Create replaces any existing file.
            FileStream fs = new FileStream(@"..\..\..\..\MessageToJane.dat", FileMode.Create);
            //Write to file
            fs.Write(enc, 0, enc.Length);
            //Close
            fs.Close();
        }
    }
}
