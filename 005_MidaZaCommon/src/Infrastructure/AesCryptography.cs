/*
 * Encrypts a string with AES under a freshly generated key and IV, and decrypts bytes back to a
 * string when given an explicit key and IV. Encrypt stores the key and IV it generated on the
 * instance, and ExportKeyAndIV returns them. The pair returned therefore belongs to the most
 * recent Encrypt call, and both are null before any call.
 */
using System.IO;
using System.Security.Cryptography;

namespace MidaZa.Common.Infrastructure
{
    public class AesCryptography
    {
        private byte[] IV;
        private byte[] Key;
        /// <summary>
        /// Reads the bytes through a decrypting CryptoStream. StreamReader's default UTF-8 decoding
        /// matches the StreamWriter default that Encrypt uses.
        /// </summary>
        public string Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            string plaintext = null;
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;
                var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
                using (var msDecrypt = new MemoryStream(data))
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (var srDecrypt = new StreamReader(csDecrypt))
                        {
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }
        public byte[] Encrypt(string data)
        {
            byte[] response;
            using (Aes aes = Aes.Create())
            {
                // Each call overwrites the stored key and IV, so export them before encrypting
                // anything else.
                aes.GenerateKey();
                Key = aes.Key;

                aes.GenerateIV();
                IV = aes.IV;

                var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(data);
                        }
                        // Read after the writer is disposed. Disposal closes the CryptoStream,
                        // which flushes the final padded block, and MemoryStream.ToArray still
                        // works once the stream is closed.
                        response = msEncrypt.ToArray();
                    }
                }
            }
            return response;
        }

        public (byte[] Key, byte[] IV) ExportKeyAndIV()
        {
            return (this.Key, this.IV);
        }
    }
}
