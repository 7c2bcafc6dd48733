/*
 * Decodes a stream whose first byte holds two flags. When bit 0 is clear, the rest is
 * DES-decrypted, with the IV taken from the first 8 bytes and the key from the next 8. When bit 1
 * is clear, the result is then Deflate-decompressed. For example, flag 0 applies both steps, while
 * flag 3 returns the bytes after the flag unchanged.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;

namespace App
{
    internal class PayloadDecoder
    {
        public PayloadDecoder()
        {
        }

        internal static byte[] DecodePayload(Stream thst)
        {
           byte opt = (byte)thst.ReadByte();
           // Sized from the whole stream length, so the stream is expected to start at position 0.
           byte[] cseed = new byte[thst.Length - 1];
           int bytesRead = thst.Read(cseed, 0, cseed.Length);
           if ((opt & 1) == 0)
           {
               DESCryptoServiceProvider endec = new DESCryptoServiceProvider();
               byte[] IV = new byte[8];
               Buffer.BlockCopy(cseed, 0, IV, 0, 8);
               endec.IV = IV;

               byte[] karva = new byte[8];
               Buffer.BlockCopy(cseed, 8, karva, 0, 8);
               bool go = true;
               foreach (byte b in karva)
               {
                   if (b != 0)
                   {
                       go = false;
                       break;
                   }
               }

               // When all eight key bytes are zero, the key is taken from the running assembly's
               // public key token instead.
               if (go)
               {
                   karva = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
               }


               endec.Key = karva;
               // The ciphertext starts at offset 16, after the IV and key.
               cseed = endec.CreateDecryptor().TransformFinalBlock(cseed, 16, cseed.Length - 16);
           }

           if ((opt & 2) == 0)
           {
               try
               {
                   MemoryStream ms3 = new MemoryStream(cseed);
                   DeflateStream gs = new DeflateStream(ms3, CompressionMode.Decompress);
                   MemoryStream referenceStream = new MemoryStream((int)ms3.Length * 2);
                   // Copies the output in 1000-byte chunks and stops at the first read that
                   // returns fewer bytes.
                   int bread = 1000;
                   byte[] btt = new byte[bread];
                   while (true)
                   {
                       int abytesRead = gs.Read(btt, 0, bread);
                       if (abytesRead > 0)
                       {
                           referenceStream.Write(btt, 0, abytesRead);
                       }
                       if (abytesRead < bread) { break; }
                   }

                   cseed = referenceStream.ToArray();
               }
               catch (Exception) { }
           }

           return cseed; 
        }
    }
}
