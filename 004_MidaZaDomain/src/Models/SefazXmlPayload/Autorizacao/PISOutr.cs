/*
 * Holds a CST code and five PIS values of a PISOutr element as strings. It carries both vBC/pPIS
 * and qBCProd/vAliqProd, and any of them left null is omitted from the output.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("PISOutr")]
    public class PISOutr
    {
        [XmlElement("CST")]
        public string CST { get; set; }

        [XmlElement("vBC")]
        public string vBC { get; set; }

        [XmlElement("pPIS")]
        public string pPIS { get; set; }

        [XmlElement("qBCProd")]
        public string qBCProd { get; set; }

        [XmlElement("vAliqProd")]
        public string vAliqProd { get; set; }

        [XmlElement("vPIS")]
        public string vPIS { get; set; }
    }
}
