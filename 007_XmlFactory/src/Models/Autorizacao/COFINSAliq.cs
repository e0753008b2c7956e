/*
 * Maps a COFINS group of four string children. Its XmlType is PisAliq, but when it is used through
 * COFINS, the property's XmlElement name COFINSAliq is what appears in the output.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("PisAliq")]
    public class COFINSAliq
    {
        [XmlElement("CST")]
        public string CST { get; set; }

        [XmlElement("vBC")]
        public string vBC { get; set; }

        [XmlElement("pCOFINS")]
        public string pCOFINS { get; set; }

        [XmlElement("vCOFINS")]
        public string vCOFINS { get; set; }
    }
}
