/*
 * Carries six strings of an infRespTec element for XmlSerializer, renamed for C# (xContato becomes
 * Contato, idCSRT becomes IdCsrt). Nothing is validated or derived here, and HashCsrt is only
 * stored, not computed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("infRespTec")]
    public class InfRespTec
    {
        [XmlElement("CNPJ")]
        public string Cnpj { get; set; }

        [XmlElement("xContato")]
        public string Contato { get; set; }

        [XmlElement("email")]
        public string Email { get; set; }

        [XmlElement("fone")]
        public string Fone { get; set; }

        [XmlElement("idCSRT")]
        public string IdCsrt { get; set; }

        [XmlElement("hashCSRT")]
        public string HashCsrt { get; set; }
    }
}
