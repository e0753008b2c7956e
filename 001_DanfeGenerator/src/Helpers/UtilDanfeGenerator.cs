/*
 * Helpers for DANFE layouts: mod-11 check digits, masking of numbers and keys, pulling tag content
 * out of XML, choosing the lookup address and placing the logo. VerficarXml uses GetConteudoTag
 * and GetXmlSemEspaco to wrap a bare document in its proc root element. Only that method reads
 * _namespace, which is set by the XNamespace constructor.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DanfeGenerator.Models;
using FastReport;

namespace DanfeGenerator.Helpers
{
    public class UtilDanfeGenerator
    {
        private readonly XNamespace _namespace;

        /// <summary>
        /// Digits are weighted 2 to 9 from the right, and the weight returns to 2 after 9. For
        /// "123": 3×2 + 2×3 + 1×4 = 16, 16 % 11 = 5, so the result is 11 − 5 = 6. A remainder of 0
        /// or 1 gives 0. A non-digit character makes Convert.ToInt32 throw.
        /// </summary>
        public int CalcularDigitoVerificadorMod11(string cod)
        {
            int Total = 0;
            int Peso = 2;
            for (int i = cod.Length - 1; i >= 0; i--)
            {
                if (Peso.Equals(10))
                    Peso = 2;
                Total += Convert.ToInt32(cod.Substring(i, 1)) * Peso;
                Peso = Peso + 1;
            }
            int Digito = Total % 11;
            return (Digito <= 1) ? 0 : 11 - Digito;
        }

        /// <summary>
        /// Left-pads with zeros to at least nine characters, then inserts dots after the third and
        /// sixth. For "12345": "000012345" becomes "000.012.345". Longer input is not padded, and
        /// the dots go at the same positions.
        /// </summary>
        public string FormataChave(string chaveNFe)
        {
            string chave = chaveNFe;
            int control = chaveNFe.Length;
            while (control <= 8)
            {
                chave = chave.Insert(0, "0");
                control = chave.Length;
            }

            chave = chave.Insert(3, ".").Insert(7, ".");
            return chave;
        }

        /// <summary>
        /// Takes the first 44 characters as eleven groups of four, joined by two spaces. Input
        /// shorter than 44 characters makes Substring throw.
        /// </summary>
        public string GetChaveMasked(string chave)
        {
            var sbChave = new StringBuilder();
            for (int i = 0; i < 11; i++)
            {
                sbChave.Append($"{chave.Substring(i * 4, 4)}  ");
            }
            return sbChave.ToString().Trim();
        }

        /// <summary>
        /// Returns an empty string for empty XML or a missing tag, and otherwise reads only the
        /// first element with that name. When the element has exactly one child element, that
        /// child's name is looked up across the whole document. The OuterXml of the element is
        /// returned if the first match has several children; otherwise its InnerText is returned. A
        /// single text child has no matching element, so InnerText is returned. Elements with
        /// several children give their OuterXml.
        /// </summary>
        public static string GetConteudoTag(string xml, string tag)
        {
            var result = string.Empty;

            if (string.IsNullOrEmpty(xml))
                return result;

            var doc = new XmlDocument();
            doc.LoadXml(xml);

            if (doc.GetElementsByTagName(tag).Count < 1)
                return result;

            var node = doc.GetElementsByTagName(tag)[0];

            if (node.Value != null)
            {
                result = node.Value;
            }
            else
            {
                if (node.FirstChild != null && node.FirstChild == node.LastChild && doc.GetElementsByTagName(node.FirstChild.Name)[0] != null)
                {
                    var sub = doc.GetElementsByTagName(node.FirstChild.Name)[0];
                    result = sub.FirstChild != sub.LastChild ? node.OuterXml : node.InnerText;
                }
                else
                {
                    result = node.FirstChild != node.LastChild ? node.OuterXml : node.InnerText;
                }
            }
            return result;
        }

        public string GetXmlSemEspaco(string xml)
        {
            var result = string.Empty;

            if (string.IsNullOrEmpty(xml))
                return result;

            // With PreserveWhitespace false, whitespace-only text between elements is dropped on
            // load, so InnerXml comes back without indentation or line breaks.
            var doc = new XmlDocument { PreserveWhitespace = false };
            doc.LoadXml(xml);

            var bytes = Encoding.UTF8.GetBytes(doc.InnerXml.ToString());

            return Encoding.UTF8.GetString(bytes);
        }

        public UtilDanfeGenerator()
        { }

        /// <summary>
        /// Shows the caller's logo in the picture when bytes were given; otherwise the layout's own
        /// image stays.
        /// </summary>
        public static void SetBitmap(DadosDanfe dadosDanfe, PictureObject picture)
        {
            if (dadosDanfe.LogoBinary != null && dadosDanfe.LogoBinary.Length > 0)
            {
                picture.Image = new Bitmap(new MemoryStream(dadosDanfe.LogoBinary));
            }
        }

        /// <summary>
        /// Lookup address printed on the NFC-e: the key lookup address when given with the QR code
        /// address, else the issuer state's lookup page for the environment, else the QR code
        /// address up to its query string. Empty without a QR code address.
        /// </summary>
        public static string GetUrlDanfe(DadosDanfe dadosDanfe, DanfeDataSet danfeDataSet)
        {
            string result = string.Empty;
            // The data set must hold at least one emit row and one NFe row, or indexing [0]
            // throws.
            string UF = danfeDataSet.emit[0].UF;
            string tpAmb = danfeDataSet.NFe[0].tpAmb;

            if (!string.IsNullOrEmpty(dadosDanfe.UrlAutorizacao) && !string.IsNullOrEmpty(dadosDanfe.UrlAutorizacaoChave))
            {
                result = dadosDanfe.UrlAutorizacaoChave;
            }
            else if (!string.IsNullOrEmpty(dadosDanfe.UrlAutorizacao))
            {
                switch (tpAmb)
                {
                    case "2":
                        result = Consts.HomologationQueryUrls.FirstOrDefault(x => x.Key == UF).Value;
                        break;
                    case "1":
                        result = Consts.ProductionQueryUrls.FirstOrDefault(x => x.Key == UF).Value;
                        break;
                }

                if (string.IsNullOrEmpty(result))
                {
                    // Expects a '?' in UrlAutorizacao. Without one, IndexOf returns -1 and
                    // Substring throws.
                    result = dadosDanfe.UrlAutorizacao.Substring(0, dadosDanfe.UrlAutorizacao.IndexOf("?"));
                }
            }

            return result;
        }

        public UtilDanfeGenerator(XNamespace ns)
        {
            _namespace = ns;
        }

        /// <summary>
        /// Sets bSAT when the raw text contains &lt;mod&gt;59&lt;/mod&gt;, and switches the three
        /// tag names to the CFe ones, with CFeCanc when that tag is present.
        /// </summary>
        public string VerficarXml(string xml, ref bool bSAT)
        {
            bSAT = xml.Contains("<mod>59</mod>");

            var bTagNfe = "nfeProc";
            var bTagNfeXml = "NFe";
            var bTagProtocoloXml = "protNFe";

            if (bSAT)
            {
                bTagNfe = "cfeProc";
                bTagNfeXml = "CFe";
                bTagProtocoloXml = "protCFe";

                if (xml.Contains("<CFeCanc>"))
                    bTagNfeXml = "CFeCanc";
            }

            // A plain substring test: any occurrence of the root name in the text counts as
            // already wrapped, and the XML is then returned unchanged.
            if (!xml.Contains(bTagNfe))
            {
                // The root gets _namespace if given, else no namespace, plus versao "3.00". Then
                // the parsed document element is added and, when present, the protocol element.
                // Both are parsed from GetConteudoTag output.
                var newXml = new XElement((_namespace ?? XNamespace.None) + bTagNfe, new XAttribute("versao", "3.00"));
                newXml.Add(XElement.Parse(GetConteudoTag(xml, bTagNfeXml)));

                if (!string.IsNullOrEmpty(xml) && xml.Contains(bTagProtocoloXml))
                {
                    newXml.Add(XElement.Parse(GetConteudoTag(xml, bTagProtocoloXml)));
                }

                // The wrapped result is reserialized without indentation before it is returned.
                xml = GetXmlSemEspaco(newXml.ToString());
            }
            return xml;
        }
    }
}
