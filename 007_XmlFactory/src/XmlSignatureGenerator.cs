/*
 * Produces XML-DSig signatures with RSA-SHA1 and SHA-1 digests over the element carrying a given
 * tag's Id. GenerateSHA1Signature loads a filtered copy of the document, points the reference at
 * that element, signs it and returns the Signature element without inserting it.
 * GetSHA1DigestValue reuses that path with a throwaway self-signed certificate from
 * GenerateCertificate and a random key, only to read the computed DigestValue. That value depends
 * on the referenced content and transforms, not on the key.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces.SefazXml;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;
using XmlFactory.BouncyCastle;

namespace XmlFactory
{
    public class XmlSignatureGenerator : IXmlSignatureGenerator
    {
        /// <summary>
        /// RSA key size, in bits, of the random signing key used when isFakeCertificate is true.
        /// </summary>
        private const int _dwKeySize = 2048;

        /// <summary>
        /// Builds a self-signed certificate, with subject and issuer both CN=subjectName, and
        /// returns it as PFX bytes protected by password.
        /// </summary>
        private static byte[] GenerateCertificate(string subjectName, string password)
        {
            var keyPairGenerator = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();

            keyPairGenerator.Init(
                new Org.BouncyCastle.Crypto.KeyGenerationParameters(
                    new Org.BouncyCastle.Security.SecureRandom(new BouncyCastleCryptoApiRandomGenerator()),
                    1024));

            var keyPair = keyPairGenerator.GenerateKeyPair();

            var certificateGenerator = new Org.BouncyCastle.X509.X509V3CertificateGenerator();

            var subjectNameX509 = new Org.BouncyCastle.Asn1.X509.X509Name("CN=" + subjectName);
            // The serial is a random 120-bit probable prime and is also embedded in the authority
            // key identifier below.
            var serialNumber = Org.BouncyCastle.Math.BigInteger.ProbablePrime(120, new Random());

            var asn1SignatureFactory = new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("MD5WithRSA", keyPair.Private);

            certificateGenerator.SetSerialNumber(serialNumber);
            certificateGenerator.SetSubjectDN(subjectNameX509);
            certificateGenerator.SetIssuerDN(subjectNameX509);

            // Validity runs from seven days before now to one hundred years after, in local time.
            certificateGenerator.SetNotAfter(DateTime.Now.AddYears(100));
            certificateGenerator.SetNotBefore(DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0)));

            certificateGenerator.SetPublicKey(keyPair.Public);

            // The authority key identifier points back to this certificate's own public key, name
            // and serial, which matches the certificate being self-signed.
            certificateGenerator.AddExtension(
                Org.BouncyCastle.Asn1.X509.X509Extensions.AuthorityKeyIdentifier.Id,
                false,
                new Org.BouncyCastle.Asn1.X509.AuthorityKeyIdentifier(
                    Org.BouncyCastle.X509.SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(keyPair.Public),
                    new Org.BouncyCastle.Asn1.X509.GeneralNames(new Org.BouncyCastle.Asn1.X509.GeneralName(subjectNameX509)),
                    serialNumber));

            certificateGenerator.AddExtension(
                Org.BouncyCastle.Asn1.X509.X509Extensions.ExtendedKeyUsage.Id,
                false,
                new Org.BouncyCastle.Asn1.X509.ExtendedKeyUsage(
                    new ArrayList(new[] { new Org.BouncyCastle.Asn1.DerObjectIdentifier("1.3.6.1.5.5.7.3.1"), })));



            // Signs with the generated private key through the MD5WithRSA factory, then converts
            // the result to a .NET certificate so it can be exported.
            var bouncyCert = certificateGenerator.Generate(asn1SignatureFactory);

            var netDotNetCert = BouncyCastleDotNetUtilities.ToX509Certificate(bouncyCert);

            return netDotNetCert.Export(X509ContentType.Pfx, password);
        }

        /// <summary>
        /// document must not be null, and tag must name an element in it; otherwise Item(0) is null
        /// and reading its Attributes throws.
        /// </summary>
        public XElement GenerateSHA1Signature(XDocument document, X509Certificate2 certificate, string tag, bool isFakeCertificate = false)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            var xml = new XmlDocument();
            // Passes the text through RemoveAccents and KeepOnlyASCII32to127Chars before loading,
            // so the digest and signature cover that filtered text, which can differ from the
            // unfiltered document.
            var raizString = document.ToString().RemoveAccents().KeepOnlyASCII32to127Chars();
            xml.LoadXml(raizString);

            var signedXml = new SignedXml(xml);

            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;

            // With isFakeCertificate, the certificate's key is ignored and a new random 2048-bit
            // RSA key signs instead.
            if (isFakeCertificate)
            {
                var rsaSha1 = new RSACryptoServiceProvider(_dwKeySize);

                signedXml.SigningKey = rsaSha1;
            }
            else
            {
                // A certificate without a private key leaves SigningKey null, and ComputeSignature
                // then fails.
                signedXml.SigningKey = certificate.HasPrivateKey ? certificate.GetRSAPrivateKey() : null;
            }

            // An empty URI references the whole document; it is replaced below when the tag
            // element has an Id.
            var xmldsigConfigReference = new Reference() { Uri = string.Empty };

            var attributes = xml.GetElementsByTagName(tag).Item(0).Attributes;

            // Both Id and id are accepted and the first match wins, so Id="NFe123" gives the URI
            // #NFe123. Without either attribute, the empty URI remains.
            foreach (XmlAttribute attribute in attributes)
            {
                if (attribute.Name.Equals("Id") || attribute.Name.Equals("id"))
                {
                    xmldsigConfigReference.Uri = "#" + attribute.InnerText;
                    break;
                }
            }

            // The enveloped transform removes the Signature element from the data being hashed,
            // and C14N then canonicalizes what remains before the SHA-1 digest.
            var env = new XmlDsigEnvelopedSignatureTransform();

            xmldsigConfigReference.AddTransform(env);
            var c14 = new XmlDsigC14NTransform();
            xmldsigConfigReference.AddTransform(c14);

            xmldsigConfigReference.DigestMethod = SignedXml.XmlDsigSHA1Url;

            signedXml.AddReference(xmldsigConfigReference);

            var keyInfo = new KeyInfo();

            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.KeyInfo = keyInfo;

            signedXml.ComputeSignature();

            // Returns the signature as a detached XElement for the caller to place; the loaded
            // XmlDocument is not kept.
            return XElement.Parse(signedXml.GetXml().OuterXml);
        }

        /// <summary>
        /// Returns only the base64 DigestValue computed for the tag element. The certificate and
        /// key are throwaway, because the digest does not depend on them.
        /// </summary>
        public string GetSHA1DigestValue(XDocument document, string tag)
        {
            var pass = "senha";
            var generated = GenerateCertificate("certificado", pass);
            // MachineKeySet places the imported key in the machine key store rather than in the
            // current user's profile.
            var certificateFake = new X509Certificate2(generated, pass, X509KeyStorageFlags.MachineKeySet);

            var elementSigned = GenerateSHA1Signature(document, certificateFake, tag, true);
            // Reads the DigestValue child from the returned Signature element.
            var value = elementSigned.GetFirstElementByName("DigestValue").Value;

            return value;
        }
    }
}
