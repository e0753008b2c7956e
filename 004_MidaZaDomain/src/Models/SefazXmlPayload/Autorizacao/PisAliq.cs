/*
 * Holds CST, vBC, pPIS and vPIS as strings under the XmlType name PisAliq. The element is still
 * written as PISAliq, because PIS names it through its XmlElement attribute.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("PisAliq")]
    public class PISAliq
    {
        [XmlElement("CST")]
        public string CST { get; set; }

        [XmlElement("vBC")]
        public string vBC { get; set; }

        [XmlElement("pPIS")]
        public string pPIS { get; set; }

        [XmlElement("vPIS")]
        public string vPIS { get; set; }
    }
}
