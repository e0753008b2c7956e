using Org.BouncyCastle.Security;
using System.Security.Cryptography.X509Certificates;

namespace XmlFactory.BouncyCastle
{
    /// <summary>
    /// Conversions between BouncyCastle and .NET certificate types.
    /// </summary>
    public static class BouncyCastleDotNetUtilities
    {
        public static X509Certificate ToX509Certificate(Org.BouncyCastle.X509.X509Certificate certificate) =>
            DotNetUtilities.ToX509Certificate(certificate);
    }
}
