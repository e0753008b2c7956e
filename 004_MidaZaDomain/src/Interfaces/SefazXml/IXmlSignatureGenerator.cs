/*
 * Produces an SHA1 signature element for the element named by tag, optionally with a fake
 * certificate, and computes that tag's SHA1 digest value.
 */
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IXmlSignatureGenerator
    {
        XElement GenerateSHA1Signature(XDocument document, X509Certificate2 certificate, string tag, bool isFakeCertificate = false);
        string GetSHA1DigestValue(XDocument document, string tag);
    }
}
