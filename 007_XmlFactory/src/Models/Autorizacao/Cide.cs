/*
 * Maps the CIDE element with three virtual string properties that subclasses can override; Comb
 * embeds it through its CIDE property.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("CIDE")]
    public class Cide
    {
        [XmlElement("qBCProd")]
        public virtual string QuantidadeBCProd { get; set; }

        [XmlElement("vAliqProd")]
        public virtual string ValorAliqProd { get; set; }

        [XmlElement("vCIDE")]
        public virtual string ValorCide { get; set; }
    }
}
