/*
 * Maps the COFINSQtde group: the CST, qBCProd, vAliqProd and vCOFINS strings, written as given,
 * with null members omitted.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("COFINSQtde")]
    public class COFINSQtde
    {
        [XmlElement("CST")]
        public string CST { get; set; }

        [XmlElement("qBCProd")]
        public string qBCProd { get; set; }

        [XmlElement("vAliqProd")]
        public string vAliqProd { get; set; }

        [XmlElement("vCOFINS")]
        public string vCOFINS { get; set; }
    }
}
