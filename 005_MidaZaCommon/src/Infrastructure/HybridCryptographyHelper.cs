/*
 * Performs hybrid encryption. The data is encrypted with AES, and the AES key and IV are then
 * encrypted with RSA under a supplied public key. Decryption reverses this with an
 * IRsaCryptography instance. The data is converted to Base64 text before AES encryption and
 * decoded from it afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Interfaces;

namespace MidaZa.Common.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public static class HybridCryptographyHelper
    {
        /// <summary>
        /// The returned key and iv are the RSA-encrypted forms, not the raw AES values.
        /// </summary>
        public static (byte[] encryptedData, byte[] key, byte[] iv) HybridEncrypt(byte[] publicKey, byte[] data)
        {
            (byte[] encryptedData, byte[] key, byte[] iv) = EncryptDataWithAes(data);

            (byte[] encryptedKey, byte[] encryptedIV) = EncryptKeyAndIVWithRsa(publicKey, key, iv);

            return (encryptedData, encryptedKey, encryptedIV);
        }

        public static byte[] HybridDecrypt(IRsaCryptography rsaCryptography, byte[] encryptedData, byte[] encryptedKey, byte[] encryptedIV)
        {
            (byte[] key, byte[] iv) = DecryptKeyAndIVWithRsa(rsaCryptography, encryptedKey, encryptedIV);

            byte[] decryptedData = DecryptDataWithAes(encryptedData, key, iv);

            return decryptedData;
        }

        public static (byte[] encryptedData, byte[] key, byte[] iv) EncryptDataWithAes(byte[] data)
        {
            AesCryptography aesCryptography = new AesCryptography();
            // AES works on a string here, so the bytes travel as Base64; DecryptDataWithAes
            // decodes that text back to bytes.
            byte[] encrypted = aesCryptography.Encrypt(Convert.ToBase64String(data));
            // Exported after encrypting, so the returned key and IV are the ones this instance
            // used.
            var  (key, iv) = aesCryptography.ExportKeyAndIV();

            return (encrypted, key, iv);
        }

        public static byte[] DecryptDataWithAes(byte[] encryptedData, byte[] key, byte[] iv)
        {
            AesCryptography aesCryptography = new AesCryptography();
            var decryptedData = aesCryptography.Decrypt(encryptedData, key, iv);

            return Convert.FromBase64String(decryptedData);
        }

        public static (byte[] encryptedKey, byte[] encryptedIV) EncryptKeyAndIVWithRsa(byte[] publicKey, byte[] key, byte[] iv)
        {
            RsaCryptography rsaCryptography = new RsaCryptography();
            // Key and IV are encrypted separately, giving two RSA ciphertexts that must be
            // decrypted one by one.
            var encryptedKey = rsaCryptography.Encrypt(publicKey, key);
            var encryptedIV = rsaCryptography.Encrypt(publicKey, iv);

            return (encryptedKey, encryptedIV);
        }

        /// <summary>
        /// The rsa instance must be able to decrypt what was encrypted under the matching public
        /// key.
        /// </summary>
        public static (byte[] key, byte[] iv) DecryptKeyAndIVWithRsa(IRsaCryptography rsa, byte[] encryptedKey, byte[] encryptedIV)
        {
            var decryptedKey = rsa.Decrypt(encryptedKey);
            var decryptedIV = rsa.Decrypt(encryptedIV);

            return (decryptedKey, decryptedIV);
        }
    }
}
