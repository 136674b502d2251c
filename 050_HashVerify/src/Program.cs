using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace HashVerify
{
    class Program
    {
        static void Main(string[] args)
        {
            // These are the two messages we're going to use for this exercise.
            string realMessage = "It was the best of times, it was the worst of times.";
            // Differs from the real message only by the missing commas and final period, so even a
            // small edit should produce a different SHA-1 hash.
            string fakeMessage = "It was the best of times it was the worst of times";

            // Hash the bytes of both messages.
            SHA1Managed hash = new SHA1Managed();

            // The ASCII bytes must match the bytes that were hashed at signing time, or even the
            // real message will fail verification.
            byte[] realMessageHash = hash.ComputeHash(Encoding.ASCII.GetBytes(realMessage));

            byte[] fakeMessageHash = hash.ComputeHash(Encoding.ASCII.GetBytes(fakeMessage));

            // Read in the signed signature from disk.
            FileStream stream = new FileStream(@"..\..\..\..\signedHash.dat", FileMode.Open);
            byte[] signedHash = new byte[stream.Length];

            stream.Read(signedHash, 0, (int)stream.Length);
            stream.Close();

            // Read in the key that we're going to use to verify the hash.
            StreamReader fileReader = File.OpenText(@"..\..\..\..\JanesKey.xml");
            string publicAndPrivateKey = fileReader.ReadToEnd();

            fileReader.Close();

            RSACryptoServiceProvider alg = new RSACryptoServiceProvider();
            // Verifying uses only the public parameters loaded from this key.
            alg.FromXmlString(publicAndPrivateKey);

            // Configure the key to check the signed hash against the hash of a message.
            RSAPKCS1SignatureDeformatter signature = new RSAPKCS1SignatureDeformatter(alg);
            // This must name the same algorithm that produced the hashes above and the stored
            // signature, or every check fails.
            signature.SetHashAlgorithm("SHA1");

            // Verify the signature using the hash of the real message. It should still be valid.
            if (signature.VerifySignature(realMessageHash, signedHash))
            {
                Console.WriteLine("The real message is verified as untampered.");
            }

            // Verify the signature using the hash of the fake message. Because a different hash has been generated from
            // the message, the signature should not match.
            if (!signature.VerifySignature(fakeMessageHash, signedHash))
            {
                Console.WriteLine("The fake message is verified as fake.");
            }
            else
            {
                // Reaching this would mean the altered message passed verification against a
                // signature made for the real one.
                Console.WriteLine("This should statistically never happen.");
            }

            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
