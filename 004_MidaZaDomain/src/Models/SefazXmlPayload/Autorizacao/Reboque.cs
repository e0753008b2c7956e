/*
 * Trailer element reboque in the transport group, with plate, UF and RNTC as strings. Transp holds
 * a list of these.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [XmlType("reboque"), Serializable]
    [ExcludeFromCodeCoverage]
    public class Reboque
    {
        [XmlElement("placa")]
        public string placa { get; set; }
        [XmlElement("UF")]
        public string UF { get; set; }
        [XmlElement("RNTC")]
        public string RNTC { get; set; }
    }
}
