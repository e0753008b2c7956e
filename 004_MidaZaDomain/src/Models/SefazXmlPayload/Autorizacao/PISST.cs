/*
 * Maps six strings of a PISST element, including indSomaPISST, for XmlSerializer. Unlike the other
 * PIS groups it has no CST, and nothing here derives vPIS from the base, percentage or quantity,
 * all of which are stored as given.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("PISST")]
    public class PISST
    {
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

        [XmlElement("indSomaPISST")]
        public string indSomaPISST { get; set; }
    }
}
