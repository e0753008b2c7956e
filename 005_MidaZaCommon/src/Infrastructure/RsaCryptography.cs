using System.Security.Cryptography;
using MidaZa.Domain.Interfaces;

namespace MidaZa.Common.Infrastructure
{
    /// <summary>
    /// RSA with OAEP SHA-256 padding; each instance holds its own key pair and public keys travel
    /// as SubjectPublicKeyInfo bytes.
    /// </summary>
    public class RsaCryptography : IRsaCryptography
    {
        private readonly RSA _rsa = RSA.Create(2048);

        public byte[] Decrypt(byte[] data) => _rsa.Decrypt(data, RSAEncryptionPadding.OaepSHA256);

        public byte[] Encrypt(byte[] publicKey, byte[] data)
        {
            using var recipient = RSA.Create();
            recipient.ImportSubjectPublicKeyInfo(publicKey, out _);
            return recipient.Encrypt(data, RSAEncryptionPadding.OaepSHA256);
        }

        public byte[] ExportPublicKey() => _rsa.ExportSubjectPublicKeyInfo();
    }
}
