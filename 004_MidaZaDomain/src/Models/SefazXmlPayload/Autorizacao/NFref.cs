/*
 * Holds the references of an NFref element: three key strings and three nested reference groups.
 * Nothing here limits them to one, so XmlSerializer writes every non-null member, and setting two
 * writes two sibling children.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("NFref")]
    public class NFref
    {
        [XmlElement("refNFe")]
        public string refNFe { get; set; }

        [XmlElement("refNFeSig")]
        public string refNFeSig { get; set; }

        [XmlElement("refNF")]
        public refNF refNF { get; set; }

        [XmlElement("refNFP")]
        public refNFP refNFP { get; set; }

        [XmlElement("refCTe")]
        public string refCTe { get; set; }

        [XmlElement("refECF")]
        public refECF refECF { get; set; }
    }
}
