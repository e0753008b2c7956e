/*
 * Holds CST, qBCProd, vAliqProd and vPIS of a PISQtde element as strings. vPIS is stored, not
 * computed from the other two values, so the caller must keep it consistent with them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("PISQtde")]
    public class PISQtde
    {
        [XmlElement("CST")]
        public string CST { get; set; }

        [XmlElement("qBCProd")]
        public string qBCProd { get; set; }

        [XmlElement("vAliqProd")]
        public string vAliqProd { get; set; }

        [XmlElement("vPIS")]
        public string vPIS { get; set; }
    }
}
