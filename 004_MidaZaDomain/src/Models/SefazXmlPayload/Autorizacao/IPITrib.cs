/*
 * Holds the CST code and five IPI values of an IPITrib element as strings. Nothing here links the
 * base, rate, unit quantity and amount, so callers set the ones that apply and leave the rest null
 * to omit them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("IPITrib")]
    public class IPITrib
    {
        [XmlElement("CST")]
        public string CST { get; set; }

        [XmlElement("vBC")]
        public string vBC { get; set; }

        [XmlElement("pIPI")]
        public string pIPI { get; set; }

        [XmlElement("qUnid")]
        public string qUnid { get; set; }

        [XmlElement("vUnid")]
        public string vUnid { get; set; }

        [XmlElement("vIPI")]
        public string vIPI { get; set; }
    }
}
