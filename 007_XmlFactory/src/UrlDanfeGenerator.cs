/*
 * Builds the consultation or QR code URL for an issued NFC-e from its XML, the issuer's token, the
 * state's web-service settings and the certificate. GetUrlDanfe bundles its inputs into a
 * UrlDanfeContext, picks a version key and hands the context to the matching static factory.
 * Version "100" produces a query string, version "2" a pipe-separated list hashed with the token
 * secret, and version "3" a pipe-separated list that is RSA-signed only in contingency. All three
 * read the access key from the Id attribute and the amounts from the total element.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;

namespace XmlFactory
{
    public class UrlDanfeGenerator : IUrlDanfeGenerator
    {
        #region Fields

        private readonly IBelvitiaTransform _belvitiaTransform;
        private readonly IXmlSignatureGenerator _signatureGenerator;
        /// <summary>
        /// Lazy delays building the dictionary until the first call. Static fields initialize in
        /// textual order, so an eager initializer here would capture the factory delegates declared
        /// below while they are still null.
        /// </summary>
        private static readonly Lazy<IDictionary<string, Func<UrlDanfeContext, string>>> Factories = new(() => InitializeFactories());

        #endregion Fields

        #region Nested Classes

        /// <summary>
        /// Carries all per-call inputs, so the three factories can share one delegate signature.
        /// </summary>
        private sealed class UrlDanfeContext
        {
            #region Properties

            public Certificado Certificado { get; set; }
            public SefazEnvironment Environment { get; set; }
            public bool IsQRCodeV3 { get; set; }
            public string TagToSign { get; set; }
            public Token Token { get; set; }
            public IBelvitiaTransform Transform { get; set; }
            public WsSefazCacheValue WsSefaz { get; set; }
            public XDocument Xml { get; set; }
            public IXmlSignatureGenerator XmlSignatureGenerator { get; set; }

            #endregion Properties
        }

        #endregion Nested Classes

        #region Constructors

        public UrlDanfeGenerator(
            IBelvitiaTransform belvitiaTransform,
            IXmlSignatureGenerator signatureGenerator)
        {
            _belvitiaTransform = belvitiaTransform;
            _signatureGenerator = signatureGenerator;
        }

        #endregion Constructors

        #region Methods

        #region Static Methods

        /// <summary>
        /// Tries CPF, then CNPJ, then idEstrangeiro, and returns null when there is no dest element
        /// or none of them has a value.
        /// </summary>
        private static string GetDestinatarioTag(XDocument xml)
        {
            var destTag = xml.GetFirstElementByName("dest");
            var tagValue = destTag?.GetFirstElementByName("CPF")?.Value;
            if (string.IsNullOrWhiteSpace(tagValue))
            {
                tagValue = destTag?.GetFirstElementByName("CNPJ")?.Value;
            }

            if (string.IsNullOrWhiteSpace(tagValue))
            {
                tagValue = destTag?.GetFirstElementByName("idEstrangeiro")?.Value;
            }

            return tagValue;
        }

        /// <summary>
        /// Without a tag to sign, this reuses the DigestValue text already in the document;
        /// otherwise it recomputes a SHA-1 digest of the infNFe element. Either way the text is
        /// hex-encoded character by character.
        /// </summary>
        private static string GetDigestValue(XDocument xml, string tagToSign, IBelvitiaTransform belvitiaTransform,
            IXmlSignatureGenerator xmlSignatureGenerator)
        {
            /**
             * Pegando o Hash da tag assinada
             */
            if (string.IsNullOrWhiteSpace(tagToSign))
            {
                // Requires a DigestValue element to exist; this path therefore needs an already
                // signed document.
                var digestValue = xml.GetFirstElementByName("DigestValue").Value;
                return belvitiaTransform.EncodeToHexadecimal(digestValue);
            }
            else
            {
                var nova = xmlSignatureGenerator.GetSHA1DigestValue(xml, "infNFe");
                return belvitiaTransform.EncodeToHexadecimal(nova);
            }

        }

        /// <summary>
        /// Only documents with a dhCont element are extended and signed; all others get the base
        /// string back unchanged.
        /// </summary>
        private static string GetSignedContingenciaUrl(string baseUrl, XDocument xml, Certificado certificado)
        {
            var possuiDhCont = xml.GetFirstElementByName("dhCont") != null;
            if (!possuiDhCont)
            {
                return baseUrl;
            }

            // Assumes dhEmi starts "yyyy-MM-dd", so characters 8–9 are the day of emission.
            var diaEmissao = xml.GetFirstElementByName("dhEmi").Value.Substring(8, 2);
            var total = xml.GetFirstElementByName("total");
            var vNF = total.GetFirstElementByName("vNF").Value;
            var (tipo, idDestinatario) = GetTipoAndIdDestinatario(xml);
            // The signed string is base|day|vNF|type|id; with no recipient, the last two fields
            // are empty.
            var urlAntesAssinatura = baseUrl + @"|" + diaEmissao + @"|" + vNF + @"|" + tipo + @"|" + idDestinatario;
            // The signature is computed over the text before it is appended, so the final URL is
            // that text plus "|" and the Base64 signature.
            var signature = QRCodeSignature(urlAntesAssinatura, certificado);
            var url = urlAntesAssinatura + @"|" + signature;
            return url;
        }

        /// <summary>
        /// Checks CNPJ first, then CPF, then idEstrangeiro, which is not the same order as
        /// GetDestinatarioTag, and returns "1", "2" or "3" with the value found.
        /// </summary>
        private static (string, string) GetTipoAndIdDestinatario(XDocument xml)
        {
            var destTag = xml.GetFirstElementByName("dest");
            var tagValue = destTag?.GetFirstElementByName("CNPJ")?.Value;

            if (!string.IsNullOrWhiteSpace(tagValue))
            {
                return ("1", tagValue);
            }

            tagValue = destTag?.GetFirstElementByName("CPF")?.Value;
            if (!string.IsNullOrWhiteSpace(tagValue))
            {
                return ("2", tagValue);
            }

            tagValue = destTag?.GetFirstElementByName("idEstrangeiro")?.Value;
            if (!string.IsNullOrWhiteSpace(tagValue))
            {
                return ("3", tagValue);
            }

            return (string.Empty, string.Empty);
        }

        /// <summary>
        /// The v3 flag overrides the version configured for the state.
        /// </summary>
        private static string GetUrlDanfeVersao(UrlDanfeContext context)
        {
            if (context.IsQRCodeV3)
            {
                return "3";
            }

            return context.WsSefaz.UrlDanfeVersao;
        }

        /// <summary>
        /// Any version other than these three keys makes the lookup in GetUrlDanfe throw
        /// KeyNotFoundException.
        /// </summary>
        private static IDictionary<string, Func<UrlDanfeContext, string>> InitializeFactories()
        {
            var factories = new Dictionary<string, Func<UrlDanfeContext, string>>()
            {
                ["100"] = GetUrlDanfeV1,
                ["2"] = GetUrlDanfeV2,
                ["3"] = GetUrlDanfeV3,
            };

            return factories;
        }

        private static string QRCodeSignature(string data, Certificado certificado)
        {
            // The stored certificate password is decrypted before the PFX content is loaded;
            // MachineKeySet places the private key in the machine key store.
            var decryptedPass = CryptographyHelper.Decrypt(certificado.Senha);
            var x509Certificate2 = new X509Certificate2(certificado.Conteudo, decryptedPass, X509KeyStorageFlags.MachineKeySet);
            var stringToSign = System.Text.Encoding.UTF8.GetBytes(data);
            using (var privateKey = x509Certificate2.GetRSAPrivateKey())
            {
                // Signs the UTF-8 bytes with RSA, SHA-1 and PKCS#1 v1.5 padding, and returns the
                // result Base64-encoded.
                var singData = privateKey.SignData(stringToSign, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                var qrCodeSignature = Convert.ToBase64String(singData);
                return qrCodeSignature;
            }
        }

        #endregion Static Methods

        #region Regular Methods

        public string GetUrlDanfe(XDocument xml, Token token, WsSefazCacheValue wsSefaz,
            SefazEnvironment sefazEnvironment, Certificado certificado, bool isQrCodeV3, string tagToSign = null)
        {
            // Without a configured base URL no URL is produced, and callers receive null.
            if (string.IsNullOrEmpty(wsSefaz.UrlDanfe))
            {
                return null;
            }
            var context = new UrlDanfeContext()
            {
                Certificado = certificado,
                Environment = sefazEnvironment,
                XmlSignatureGenerator = _signatureGenerator,
                TagToSign = tagToSign,
                Token = token,
                Transform = _belvitiaTransform,
                IsQRCodeV3 = isQrCodeV3,
                WsSefaz = wsSefaz,
                Xml = xml
            };

            var version = GetUrlDanfeVersao(context);
            var factory = Factories.Value[version];
            return factory(context);
        }

        #endregion Regular Methods

        private static readonly Func<UrlDanfeContext, string> GetUrlDanfeV1 = (context) =>
        {
            // The access key is the Id attribute with "NFe" removed.
            var chave = context.Xml.GetFirstAttributeByName("Id").Value.Replace("NFe", string.Empty);
            var tagValue = GetDestinatarioTag(context.Xml);
            // The cDest parameter and its trailing "&" appear only when a recipient document was
            // found.
            var destinatarioParam = string.IsNullOrWhiteSpace(tagValue) ? string.Empty : @"cDest=" + tagValue + "&";
            var dataEmissao = context.Xml.GetFirstElementByName("dhEmi").Value;
            var dataEmissaoHex = context.Transform.EncodeToHexadecimal(dataEmissao);
            var total = context.Xml.GetFirstElementByName("total");
            var vNF = total.GetFirstElementByName("vNF").Value;
            var vICMS = total.GetFirstElementByName("vICMS").Value;

            var digestValueHex = GetDigestValue(context.Xml, context.TagToSign, context.Transform, context.XmlSignatureGenerator);

            // The token id is formatted to six digits, so 1 becomes "000001".
            var urlParam = $"chNFe={chave}&nVersao=100&tpAmb={(int)context.Environment}"
               + $@"&{destinatarioParam}dhEmi={dataEmissaoHex}&vNF={vNF}&vICMS={vICMS}&digVal={digestValueHex}"
               + $@"&cIdToken={context.Token.IdGov:000000}";

            // The token secret is appended only to the hash input and never appears in the URL
            // itself.
            var secrecyURL = urlParam + context.Token.Valor;
            var cHashQRCode = context.Transform.EncodeToSHA1(secrecyURL);
            // The base URL is concatenated directly, so it must already end with its own query
            // separator.
            var url = context.WsSefaz.UrlDanfe + urlParam + @"&cHashQRCode=" + cHashQRCode;
            return url;
        };

        private static readonly Func<UrlDanfeContext, string> GetUrlDanfeV2 = (context) =>
        {
            var chave = context.Xml.GetFirstAttributeByName("Id").Value.Replace("NFe", string.Empty);
            var diaEmissao = context.Xml.GetFirstElementByName("dhEmi").Value.Substring(8, 2);
            var total = context.Xml.GetFirstElementByName("total");
            var vNF = total.GetFirstElementByName("vNF").Value;
            var digestValueHex = GetDigestValue(context.Xml, context.TagToSign, context.Transform, context.XmlSignatureGenerator);
            // Day, total and digest are included only in contingency, when dhCont is present, each
            // followed by "|".
            var dataPlusDataEmissoContigencia = context.Xml.GetFirstElementByName("dhCont") != null ?
                diaEmissao + @"|" + vNF + @"|" + digestValueHex + @"|" : string.Empty;

            // The version written here is the configured one, matching the key that selected this
            // factory.
            var urlParam = $"{chave}|{context.WsSefaz.UrlDanfeVersao}|{(int)context.Environment}|{dataPlusDataEmissoContigencia}{context.Token.IdGov}";
            var secrecyURL = urlParam + context.Token.Valor;
            var cHashQRCode = context.Transform.EncodeToSHA1(secrecyURL);
            // The hash follows the parameters after a pipe, behind the "p=" prefix.
            var url = context.WsSefaz.UrlDanfe + @"p=" + urlParam + @"|" + cHashQRCode;
            return url;
        };

        private static readonly Func<UrlDanfeContext, string> GetUrlDanfeV3 = (context) =>
        {
            var chave = context.Xml.GetFirstAttributeByName("Id").Value.Replace("NFe", string.Empty);
            // Version 3 carries no token or hash; outside contingency the URL is just the key,
            // version and environment.
            var urlAntesAssinatura = $"{chave}|3|{(int)context.Environment}";
            var urlFinal = GetSignedContingenciaUrl(urlAntesAssinatura, context.Xml, context.Certificado);
            var qrCodeURL = context.WsSefaz.UrlDanfe + @"p=" + urlFinal;
            return qrCodeURL;
        };

        #endregion Methods
    }
}
