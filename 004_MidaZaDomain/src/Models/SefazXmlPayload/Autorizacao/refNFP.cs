/*
 * Reference to a producer note. Like refNF, it identifies the issuer but adds CPF and IE alongside
 * CNPJ so either identifier can be used. cUF is an int and every other field is a string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [XmlType("refNFP"), Serializable]
    [ExcludeFromCodeCoverage]
    public class refNFP
    {
        /// <summary>
        /// An int is always written, so 0 appears when no value is assigned.
        /// </summary>
        [XmlElement("cUF")]
        public int cUF { get; set; }
        [XmlElement("AAMM")]
        public string AAMM { get; set; }
        [XmlElement("CNPJ")]
        public string CNPJ { get; set; }
        [XmlElement("CPF")]
        public string CPF { get; set; }
        [XmlElement("IE")]
        public string IE { get; set; }
        [XmlElement("mod")]
        public string mod { get; set; }
        [XmlElement("serie")]
        public string serie { get; set; }
        [XmlElement("nNF")]
        public string nNF { get; set; }
    }
}
