/*
 * Maps the COFINSOutr group, which carries both vBC/pCOFINS and qBCProd/vAliqProd alongside CST
 * and vCOFINS. Any member left null is omitted, so either pair can be filled on its own.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("COFINSOutr")]
    public class COFINSOutr
    {
        [XmlElement("CST")]
        public string CST { get; set; }

        [XmlElement("vBC")]
        public string vBC { get; set; }

        [XmlElement("pCOFINS")]
        public string pCOFINS { get; set; }

        [XmlElement("qBCProd")]
        public string qBCProd { get; set; }

        [XmlElement("vAliqProd")]
        public string vAliqProd { get; set; }

        [XmlElement("vCOFINS")]
        public string vCOFINS { get; set; }
    }
}
