/*
 * Encrypt takes public key bytes explicitly, whereas Decrypt takes only data and relies on a key
 * the implementation holds.
 */
namespace MidaZa.Domain.Interfaces
{
    public interface IRsaCryptography
    {
        byte[] Decrypt(byte[] data);

        byte[] Encrypt(byte[] publicKey, byte[] data);

        byte[] ExportPublicKey();
    }
}
