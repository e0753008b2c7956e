using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MidaZa.Common.Infrastructure
{
    /// <summary>
    /// DES over UTF-8 text with base64 cipher text, as the legacy authorization tokens use. The
    /// key text gives the 8 bytes of the key, which also serve as the IV.
    /// </summary>
    public sealed class Cryptography
    {
        private const string DefaultKey = "DESKEY_PLACEHOLDER";
        private const int DesKeySize = 8;
        private readonly byte[] _key;

        private Cryptography(string key)
        {
            _key = new byte[DesKeySize];
            var keyBytes = Encoding.UTF8.GetBytes(key ?? string.Empty);
            Array.Copy(keyBytes, _key, Math.Min(keyBytes.Length, DesKeySize));
        }

        public static Cryptography DESWithDefaultKey() => new Cryptography(DefaultKey);

        public static Cryptography DESWithKey(string key) => new Cryptography(key);

        public string Decrypt(string value)
        {
            using var des = DES.Create();
            using var decryptor = des.CreateDecryptor(_key, _key);
            var input = Convert.FromBase64String(value);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(input, 0, input.Length));
        }

        public string Encrypt(string value)
        {
            using var des = DES.Create();
            using var encryptor = des.CreateEncryptor(_key, _key);
            var input = Encoding.UTF8.GetBytes(value);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
        }
    }
}
