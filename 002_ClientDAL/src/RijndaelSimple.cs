using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Client.DAL
{
    /// <summary>
    /// Password-based symmetric encryption with base64 ciphertext. Decrypt reverses Encrypt only
    /// when passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector and keySize all
    /// match.
    /// </summary>
    public static class RijndaelSimple
    {
        /// <summary>
        /// Invalid base64 throws FormatException. Aes defaults to CBC mode with PKCS7 padding and a
        /// 16-byte block, which matches what Encrypt produces with RijndaelManaged.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            // Convert strings into byte arrays.
            // Let us assume that the strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8
            // encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // Encoding.ASCII replaces characters above 127 with '?'. Salts or vectors that differ
            // only in such characters give identical bytes.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be 
            // derived. This password will be generated from the specified 
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create the AES object with the derived key and initialization vector.
            using(Aes aes = Aes.Create()) {
            // keySize is in bits and must be 128, 192 or 256. For example, 256 gives 256 / 8 = 32
            // key bytes; other lengths make the Key setter throw.
            aes.Key = keyBytes;
            // The IV must be exactly 16 bytes, so initVector needs 16 ASCII characters or the
            // setter throws.
            aes.IV = initVectorBytes;
            // Generate the decryptor object using the existing key bytes and initialization vector bytes. 
            using (ICryptoTransform aesDecryptor = aes.CreateDecryptor(aes.Key, aes.IV))
            {
                // Define memory stream which holds the encrypted data.
                using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                {
                    // Define cryptographic stream (always use Read mode for decryption).
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aesDecryptor,
                                                                  CryptoStreamMode.Read))
                    {
                        // StreamReader decodes as UTF-8 by default, matching the UTF8 bytes
                        // written by Encrypt. A wrong key or IV usually ends in a padding
                        // CryptographicException rather than garbled text.
                        using (var reader = new StreamReader(cryptoStream))
                            return reader.ReadToEnd();
                        }
                }
            }
            }
        }

        /// <summary>
        /// Criptografa o texto informado e retorna o resultado em base64.
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="passPhrase"></param>
        /// <param name="saltValue"></param>
        /// <param name="hashAlgorithm"></param>
        /// <param name="passwordIterations"></param>
        /// <param name="initVector"></param>
        /// <param name="keySize"></param>
        /// <returns></returns>
        public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            // Convert strings into byte arrays.
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8 
            // encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // The same ASCII rule and the 16-character initVector apply here, or CreateEncryptor
            // throws. FlushFinalBlock must run before ToArray, otherwise the padded last block is
            // missing and Decrypt fails.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our plaintext into a byte array.
            // Let us assume that plaintext contains UTF8-encoded characters.
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            
            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase and 
            // salt value. The password will be created using the specified hash 
            // algorithm. Password creation can be done in several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize/8);

            // Create uninitialized Rijndael encryption object.            
            using (RijndaelManaged symmetricKey = new RijndaelManaged())
            {
                // It is reasonable to set encryption mode to Cipher Block Chaining
                // (CBC). Use default options for other symmetric key parameters.
                symmetricKey.Mode = CipherMode.CBC;
                
                // Generate encryptor from the existing key bytes and initialization 
                // vector. Key size will be defined based on the number of the key 
                // bytes.
                ICryptoTransform aesEncryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

                // Define memory stream which will be used to hold encrypted data.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Define cryptographic stream (always use Write mode for encryption).
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aesEncryptor, CryptoStreamMode.Write))
                    {
                        // Start encrypting.
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

                        // Finish encrypting.
                        cryptoStream.FlushFinalBlock();

                        // Convert our encrypted data from a memory stream into a byte array.
                        byte[] cipherTextBytes = memoryStream.ToArray();

                        // Convert encrypted data into a base64-encoded string.
                        string cipherText = Convert.ToBase64String(cipherTextBytes);

                        // Return encrypted string.
                        return cipherText;
                    }
                }
            }
        }

    }

}
