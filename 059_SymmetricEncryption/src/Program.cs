using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace SymmetricEncryption
{
   class Program
   {
      /// <summary>
      /// Both the encryptor and the decryptor must use the same key and IV, or the round trip
      /// through the file fails.
      /// </summary>
      static void Main (string[] args)
      {
         // Define a new Instance of the RijndaelManaged
         // class
         RijndaelManaged rijndael = new RijndaelManaged ( );

         // Define a symmetric key (placeholder, replace with your own key)
         byte[] key = new byte [ ]
                                   {
                                      0x00,0x00,0x00,0x00,0x00,0x00,
                                      0x00,0x00,0x00,0x00,0x00,0x00,
                                      0x00,0x00,0x00,0x00
                                   };

         // Define an initialization vector (placeholder, replace with your own)
         byte[] initVector = new byte [ ]
                                         {
                                            0x00,0x00,0x00,0x00,0x00,0x00,
                                            0x00,0x00,0x00,0x00,0x00,0x00,
                                            0x00,0x00,0x00,0x00
                                         };

         // The encrypt step passes source.Length as the byte count. This is correct only because
         // ASCII yields one byte per character. Any character outside ASCII still becomes one
         // byte, so the count stays aligned.
         string source =
            "This string will be encrypted symmetrically and decrypted using the same key.";

         // Define a file stream to write encrypted data to
         FileStream outputFile =
            new FileStream ("encrypted.dat", FileMode.Create);

         // Create a CryptoStream to handle encryption of the
         // data and writing it to the stream.
         CryptoStream csEncrypt =
            new CryptoStream (outputFile,
                              rijndael.CreateEncryptor (key, initVector),
                              CryptoStreamMode.Write);

         // Encode the data
         csEncrypt.Write (Encoding.ASCII.GetBytes (source), 0, source.Length);

         // Close the CryptoStream
         csEncrypt.Close ( );

         // Close the output file
         outputFile.Close ( );

         // Define an input file stream
         FileStream inputFile =
            new FileStream ("encrypted.dat", FileMode.Open);

         // Create a CryptoStream to decrypt the data
         CryptoStream csDecrypt =
            new CryptoStream (inputFile,
                              rijndael.CreateDecryptor (key, initVector),
                              CryptoStreamMode.Read);

         // Create an array to hold the decrypted data
         byte[] data = new byte [ inputFile.Length ];

         // The buffer is sized to the ciphertext length, which is never smaller than the plaintext
         // because of block padding. Here 72 bytes of text are padded to 80 bytes on disk. Only
         // bytesRead bytes are decoded, since a single Read may return fewer bytes than were asked
         // for.
         int bytesRead = csDecrypt.Read (data, 0, (int) inputFile.Length);

         // Close the CryptoStream and file
         csDecrypt.Close ( );
         inputFile.Close ( );

         // Show the decrypted data
         Console.WriteLine ("Decrypted Message:\n{0}",
            Encoding.ASCII.GetString (data, 0, bytesRead));

         // Wait for the user to press Enter
         Console.ReadLine ( );
      }
   }
}
