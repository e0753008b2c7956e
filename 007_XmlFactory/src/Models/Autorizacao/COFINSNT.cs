/*
 * Maps the COFINSNT group, whose only child is the CST string.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("COFINSNT")]
    public class COFINSNT
    {
        [XmlElement("CST")] public string CST { get; set; }
    }
}
