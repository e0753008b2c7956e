/*
 * Adds an infNFeSupl block holding a QR code to an NFe or NFCe batch element when no non-empty
 * qrCode is present. GenerateQrCodeAsync reads versao, tpAmb and mod from the XML, fetches the
 * web-service entry and token from ICache, and returns false if either is missing or incomplete.
 * Otherwise IUrlDanfeGenerator builds the QR text, and GenerateInfNFeSuplTag checks its length for
 * the selected QR version and appends it together with the optional urlChave. The passed element
 * is changed in place; the return value only reports whether anything was added.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace XmlFactory
{
    public class XmlSefazQrCodeBuilder : IXmlSefazQrCodeBuilder
    {
        private readonly ICache _cache;
        private readonly IUrlDanfeGenerator _urlDanfeGenerator;

        /// <summary>
        /// Returns false as soon as any listed condition holds and true when none do; every entry
        /// maps to false, so the dictionary values only carry that result.
        /// </summary>
        private static bool CheckIfYouHaveDanfeTokenAndUrl(Token token, WsSefazCacheValue sefazCache)
        {
            // Entries are tested in the order the dictionary enumerates them. Listing each null
            // check before the member access that depends on it is what keeps, for example, a null
            // token from reaching token.IdGov.
            var dic = new Dictionary<Func<bool>, bool>()
            {
                { () => token == null, false },
                { () => token.IdGov <= 0, false },
                { () => string.IsNullOrWhiteSpace(token.Valor), false },
                { () => sefazCache == null, false },
                { () => string.IsNullOrWhiteSpace(sefazCache.UrlDanfe), false },
            };

            foreach (var item in dic)
            {
                var ret = DefineDecision(item.Key);

                if (ret)
                {
                    return item.Value;
                }
            }

            return true;
        }

        private static bool DefineDecision(Func<bool> decision)
        {
            if (decision.Invoke())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates the QR text length, then builds infNFeSupl in the NFCe schema namespace with
        /// qrCode and an optional urlChave, and appends it as the last child of xmlLote.
        /// </summary>
        private static void GenerateInfNFeSuplTag(XElement xmlLote, string qrCode, bool isQrCodeV3, string urlChave = null)
        {
            var (QR_CODE_MIN_LENGTH, QR_CODE_MAX_LENGTH) = GetQrCodeLenghts(isQrCodeV3);

            var infNFeSupl = new XElement(CommonConsts.NameSpaceSchemaNFCe + "infNFeSupl");

            // Both bounds are inclusive: an 80-character code passes with the v3 range of 60 to
            // 600 but throws with the non-v3 range of 100 to 600.
            var hasValidLength = qrCode.Length >= QR_CODE_MIN_LENGTH && qrCode.Length <= QR_CODE_MAX_LENGTH;

            if (!hasValidLength)
            {
                throw new InvalidOperationException($"Invalid QrCode length, expected between {QR_CODE_MIN_LENGTH} and {QR_CODE_MAX_LENGTH} characters.");
            }

            var qrCodeElement = GetQrCodeContent(qrCode, isQrCodeV3);
            infNFeSupl.Add(qrCodeElement);

            // urlChave is added only when non-empty, so a missing URL yields an infNFeSupl holding
            // qrCode alone.
            if (!string.IsNullOrEmpty(urlChave))
            {
                var urlChaveElement = new XElement(CommonConsts.NameSpaceSchemaNFCe + "urlChave", urlChave);
                infNFeSupl.Add(urlChaveElement);
            }

            xmlLote.Add(infNFeSupl);
        }

        /// <summary>
        /// Non-v3 codes are wrapped in CDATA. V3 codes are plain text, which XElement escapes on
        /// output, so &amp; is written as &amp;amp;.
        /// </summary>
        private static XElement GetQrCodeContent(string qrCode, bool isQrCodeV3)
        {
            var xName = CommonConsts.NameSpaceSchemaNFCe + "qrCode";

            if (!isQrCodeV3)
            {
                return new XElement(xName, new XCData(qrCode));
            }

            return new XElement(xName, qrCode);
        }

        /// <summary>
        /// Returns the inclusive (min, max) lengths: (60, 600) for v3 and (100, 600) otherwise.
        /// </summary>
        private static (int, int) GetQrCodeLenghts(bool isQrCodeV3)
        {
            if (!isQrCodeV3)
            {
                return (100, 600);
            }

            return (60, 600);
        }

        /// <summary>
        /// Returns false without changes when a non-empty qrCode already exists or when the token
        /// or service data is incomplete; returns true after appending infNFeSupl.
        /// </summary>
        public async Task<bool> GenerateQrCodeAsync(XElement xmlLote, DataEmissor dataEmissor, Certificado certificado, IConfigurationXml configurationXml)
        {
            // An existing but empty qrCode element does not count, so processing continues and a
            // new infNFeSupl is appended.
            var qrCodeValue = xmlLote.GetFirstElementByName("qrCode")?.Value;

            var hasQrCodeElement = !string.IsNullOrEmpty(qrCodeValue);

            if (hasQrCodeElement)
            {
                return false;
            }

            // versao, tpAmb and mod must be present: a missing one makes .Value fail, and a
            // non-numeric tpAmb makes int.Parse throw FormatException.
            var version = xmlLote.GetFirstAttributeByName("versao").Value;
            var enviromentType = int.Parse(xmlLote.GetFirstElementByName("tpAmb").Value);
            var sefazEnvironment = (SefazEnvironment)enviromentType;
            // Only mod 55 selects TipoProduto.NFe; any other value, including an unexpected one,
            // is treated as NFCe.
            var mod = xmlLote.GetFirstElementByName("mod").Value;
            var config = new WsSefazConfig
            {
                Produto = mod == "55" ? TipoProduto.NFe : TipoProduto.NFCe,
                SefazActionType = SefazAction.QrCode,
                UF = dataEmissor.Pessoa.Endereco.UF,
                Version = version,
                Enviroment = sefazEnvironment
            };

            // The service entry is keyed by product, QR-code action, the issuer's UF, layout
            // version and environment.
            var sefazCache = await _cache.GetWsSefazAsync(config);

            // The token is looked up separately, by the issuer's CNPJCPF and UF.
            var token = await _cache.GetTokenAsync(dataEmissor.Pessoa.CNPJCPF, dataEmissor.Pessoa.Endereco.UF);

            var hasTokenAndUrlDanfeValid = CheckIfYouHaveDanfeTokenAndUrl(token, sefazCache);

            if (!hasTokenAndUrlDanfeValid)
            {
                return false;
            }

            // The generator receives a document rooted at the lote element, with infNFe passed as
            // its tag argument.
            var raiz = new XDocument(xmlLote);

            // The UtilizaNT2025_001 flag selects the v3 QR format, which changes both the allowed
            // length range and whether CDATA is used.
            var isQRCodeV3 = configurationXml.UtilizaNT2025_001;

            var qrCode = _urlDanfeGenerator.GetUrlDanfe(raiz, token, sefazCache, sefazEnvironment, certificado, isQRCodeV3, "infNFe");

            // Throws InvalidOperationException if the generated text falls outside the allowed
            // length; by then both cache lookups have already been made.
            GenerateInfNFeSuplTag(xmlLote, qrCode, isQRCodeV3, sefazCache.UrlDanfeConsulta);

            return true;
        }

        /// <summary>
        /// Both dependencies are used only by GenerateQrCodeAsync, since every helper method is
        /// static.
        /// </summary>
        public XmlSefazQrCodeBuilder(ICache cache, IUrlDanfeGenerator urlDanfeGenerator)
        {
            _cache = cache;
            _urlDanfeGenerator = urlDanfeGenerator;
        }
    }
}
