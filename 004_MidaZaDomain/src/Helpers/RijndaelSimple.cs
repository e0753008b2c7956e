using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MidaZa.Domain.Helpers
{
    /// <summary>
    /// Encrypt and Decrypt must receive identical passphrase, salt, hash algorithm, iterations, IV
    /// and keySize. Ciphertext travels as Base64 text.
    /// </summary>
    public static class RijndaelSimple
    {
        /// <summary>
        /// Non-Base64 input throws FormatException. Mismatched parameters usually surface as a
        /// CryptographicException from the padding check.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            // Convert strings defining encryption key characteristics into byte arrays. 
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8 
            // encoding.
            var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // initVector must encode to exactly 16 bytes, since RijndaelManaged defaults to a
            // 128-bit block. ASCII turns non-ASCII characters into '?'.
            var saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our ciphertext into a byte array.
            var cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be 
            // derived. This password will be generated from the specified 
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            var keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            var symmetricKey = new RijndaelManaged();

            // Generate decryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key 
            // bytes.
            var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            using (var memoryStream = new MemoryStream(cipherTextBytes))
            {
                // Define cryptographic stream (always use Read mode for decryption).
                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    // Read the decrypted data in chunks into a growing stream.
                    using (var memoryStreamClearText = new MemoryStream())
                    {
                        // The plaintext length is not known until padding is removed, so the
                        // output is collected in 1024-byte chunks.
                        var buffer = new byte[1024];
                        int count;
                        // A single Read may return fewer bytes than requested. Only a return of 0
                        // means the stream has ended.
                        while ((count = cryptoStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            memoryStreamClearText.Write(buffer, 0, count);
                        }

                        // ToArray copies only the bytes written, not the stream's whole capacity.
                        var plainTextBytes = memoryStreamClearText.ToArray();
                        // Convert decrypted data into a string. 
                        // Let us assume that the original plaintext string was UTF8-encoded.

                        var plainText = Encoding.UTF8.GetString(plainTextBytes);
                        // Return decrypted string.   
                        return plainText;
                    }
                }
            }
        }

        /// <summary>
        /// keySize must be 128, 192 or 256, giving 16, 24 or 32 key bytes. Output is padded to
        /// whole 16-byte blocks, e.g. 5 plaintext bytes give 16 cipher bytes and 24 Base64
        /// characters.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            // Convert strings into byte arrays.
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8 encoding.
            var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // The salt bytes must match those used in Decrypt exactly, including any '?'
            // substitutions made by ASCII.
            var saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our plaintext into a byte array.
            // Let us assume that plaintext contains UTF8-encoded characters.
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase and 
            // salt value. The password will be created using the specified hash 
            // algorithm. Password creation can be done in several iterations.
            var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            var keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            var symmetricKey = new RijndaelManaged();

            // Generate encryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key 
            // bytes.
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            using (var memoryStream = new MemoryStream())
            {
                // Define cryptographic stream (always use Write mode for encryption).
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    // Start encrypting.
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

                    // Finish encrypting.
                    cryptoStream.FlushFinalBlock();

                    // Convert our encrypted data from a memory stream into a byte array.
                    var cipherTextBytes = memoryStream.ToArray();

                    // Convert encrypted data into a base64-encoded string.
                    var cipherText = Convert.ToBase64String(cipherTextBytes);

                    // Return encrypted string.
                    return cipherText;
                }
            }
        }
    }
}
