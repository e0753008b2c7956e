/*
 * Reference to another note by UF code, AAMM period, CNPJ, model, serie and number. cUF is an int
 * and the rest are strings, so their padding is kept as given.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [XmlType("retNF"), Serializable]
    [ExcludeFromCodeCoverage]
    public class refNF
    {
        [XmlElement("cUF")]
        public int cUF { get; set; }
        [XmlElement("AAMM")]
        public string AAMM { get; set; }
        [XmlElement("CNPJ")]
        public string CNPJ { get; set; }
        [XmlElement("mod")]
        public string mod { get; set; }
        [XmlElement("serie")]
        public string serie { get; set; }
        [XmlElement("nNF")]
        public string nNF { get; set; }
    }
}
