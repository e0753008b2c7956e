/*
 * Turns domain objects into XML elements and formats the values and hashes used when building
 * fiscal XML and QR code URLs. SerializeEntity and SerializeEntityCfe both run XmlSerializer
 * without the usual xsi/xsd declarations and parse the text back into an XElement. Only
 * SerializeEntity then rebuilds the tree so that every element sits in the NFC-e schema namespace.
 * The other members are stateless helpers: hex and SHA-1 encoders, en-US decimal formatting, and
 * string-to-double conversion that falls back to a default instead of throwing.
 */
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace XmlFactory
{
    public class BelvitiaTransform : IBelvitiaTransform
    {
        /// <summary>
        /// Copies the tree recursively into the target namespace. Attributes are copied for
        /// elements that have children, while leaf elements are rebuilt from their text value only.
        /// </summary>
        private static XElement BuildWithNamespace(XElement element, XNamespace namespaceSefaz)
        {
            var newXel = new XElement(namespaceSefaz + element.Name.LocalName, element.Attributes());
            foreach (var xel in element.Elements())
            {
                if (xel.HasElements)
                {
                    newXel.Add(BuildWithNamespace(xel, namespaceSefaz));
                }
                else
                {
                    newXel.Add(new XElement(namespaceSefaz + xel.Name.LocalName, xel.Value));
                }
            }
            return newXel;
        }

        private static XmlSerializerNamespaces GetEmptyNamespace()
        {
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from emitting
            // its xsi and xsd namespace declarations.
            ns.Add(string.Empty, string.Empty);
            return ns;
        }

        private static XElement SerializeEntityAll(object entity)
        {
            var serializer = new XmlSerializer(entity.GetType());
            var noNamespaces = GetEmptyNamespace();
            using (var sw = new StringWriter())
            {
                serializer.Serialize(sw, entity, noNamespaces);
                // Whitespace is preserved so the parsed element keeps the serializer's text
                // exactly.
                var xDocument = XElement.Parse(sw.ToString(), LoadOptions.PreserveWhitespace);
                return xDocument;

            }
        }

        public string EncodeToHexadecimal(string value)
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (var ch in value)
            {
                // Each character becomes its code in lowercase hex with no padding, so "AB" gives
                // "4142" and "-" gives "2d".
                strBuilder.Append(((int)ch).ToString("x"));
            }
            return strBuilder.ToString();
        }

        public string EncodeToSHA1(string str)
        {
            var sha = SHA1.Create();
            var asciiEncoding = new ASCIIEncoding();
            var strBuilder = new StringBuilder();
            // Text is hashed as ASCII bytes, and the 20-byte SHA-1 result is written as 40
            // lowercase hex characters.
            byte[] bytes = sha.ComputeHash(asciiEncoding.GetBytes(str));
            for (int i = 0; i < bytes.Length; i++)
            {
                strBuilder.AppendFormat("{0:x2}", bytes[i]);
            }

            return strBuilder.ToString();
        }

        public string FormataValor(string valor)
        {
            if (string.IsNullOrWhiteSpace(valor))
                return null;
            else
                return valor.Trim();
        }

        public string FormataValor(object valor, int casasDecimais)
        {
            if (valor == null)
                return null;
            else
                return string.Format(CultureInfo.GetCultureInfo("en-US"), "{0:0." + "".PadLeft(casasDecimais, '0') + "}", valor);
        }

        public string FormataValorDefault(double? valor, int casasDecimais)
        {
            // A null input is formatted as 0, so with two places it gives "0.00" rather than null.
            double valorDef = valor.GetValueOrDefault();
            return string.Format(CultureInfo.GetCultureInfo("en-US"),
                                 "{0:0." + "".PadLeft(casasDecimais, '0') + "}", valorDef);
        }

        public string FormataValorGreaterThanZero(object valor, int casasDecimais)
        {
            if (valor == null)
                return null;
            else
            {
                // Goes through the object overload, which calls ToString and then parses with the
                // current culture; text that fails to parse counts as 0.
                double valorNum = StrToDouble(valor);
                // Only a value equal to zero, including unparseable input, returns null; any other
                // value is formatted.
                if (valorNum.CompareTo(0) == 0)
                    return null;
                else
                    return string.Format(CultureInfo.GetCultureInfo("en-US"), "{0:0." + "".PadLeft(casasDecimais, '0') + "}", valorNum);
            }
        }

        public XElement SerializeEntity(object entity)
        {
            var xDocument = SerializeEntityAll(entity);
            // The namespace rewrite runs after serialization because the serializer was told to
            // emit no namespace.
            xDocument = BuildWithNamespace(xDocument, CommonConsts.NameSpaceSchemaNFCe);
            return xDocument;
        }

        public XElement SerializeEntityCfe(object entity)
        {
            return SerializeEntityAll(entity);
        }

        public double StrToDouble(string sValor)
        {
            return StrToDoubleDef(sValor, 0);
        }

        public double StrToDouble(object obj)
        {
            if (obj == null)
                return 0.0;
            else
                return StrToDoubleDef(obj.ToString(), 0.0);
        }

        public double StrToDoubleDef(string sValor, double dbDefault)
        {
            if (string.IsNullOrWhiteSpace(sValor))
                return dbDefault;
            else if (double.TryParse(sValor, out double number))
                return number;
            else
                return dbDefault;
        }
    }
}
