/*
 * Represents one pag element with tPag and vPag strings and an optional card child; a null card
 * omits that element.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("pag")]
    public class Pag
    {
        [XmlElement("tPag")]
        public string tPag { get; set; }

        [XmlElement("vPag")]
        public string vPag { get; set; }

        [XmlElement("card")]
        public Card card { get; set; }
    }
}
