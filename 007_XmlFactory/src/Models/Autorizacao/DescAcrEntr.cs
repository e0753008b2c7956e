/*
 * Maps DescAcrEntr with two string values, vDescSubtot and vAcresSubtot, written exactly as set.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("DescAcrEntr")]
    public class DescAcrEntr
    {
        [XmlElement("vDescSubtot")]
        public string ValorDescSubtot { get; set; }

        [XmlElement("vAcresSubtot")]
        public string ValorAcresSubtot { get; set; }
    }
}
