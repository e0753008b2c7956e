/*
 * Reference to a fiscal coupon, serialized as refECF, with model, ECF number and COO number all
 * kept as strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [XmlType("refECF"), Serializable]
    [ExcludeFromCodeCoverage]
    public class refECF
    {
        /// <summary>
        /// Preenchimento: 2D ou 2E
        /// </summary>
        [XmlElement("mod")]
        public string mod { get; set; }
        /// <summary>
        /// Kept as text, so any leading zeros survive exactly as assigned.
        /// </summary>
        [XmlElement("nECF")]
        public string nECF { get; set; }
        [XmlElement("nCOO")]
        public string nCOO { get; set; }
    }
}
