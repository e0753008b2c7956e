/*
 * Maps the COFINSST group as five value strings plus indSomaCOFINSST, without the CST child that
 * the other COFINS groups carry. Null members are omitted from the output.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("COFINSST")]
    public class COFINSST
    {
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


        [XmlElement("indSomaCOFINSST")]
        public string indSomaCOFINSST { get; set; }
    }
}
