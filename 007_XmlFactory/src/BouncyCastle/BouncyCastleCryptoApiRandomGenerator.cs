using Org.BouncyCastle.Crypto.Prng;

namespace XmlFactory.BouncyCastle
{
    /// <summary>
    /// Random source for BouncyCastle's key generators, drawn from the system's cryptographic
    /// random number generator.
    /// </summary>
    public class BouncyCastleCryptoApiRandomGenerator : CryptoApiRandomGenerator
    {
    }
}
