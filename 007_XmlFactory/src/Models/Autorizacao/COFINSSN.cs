/*
 * Maps the COFINSSN group, whose only child is the CST string.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("COFINSSN")]
    public class COFINSSN
    {
        [XmlElement("CST")] public string CST { get; set; }
    }
}
