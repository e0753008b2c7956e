/*
 * Carries the two strings of an infIntermed element, CNPJ and idCadIntTran; either one may be null
 * and is then left out.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("infIntermed")]
    public class infIntermed
    {
        [XmlElement("CNPJ")]
        public string CNPJ { get; set; }

        [XmlElement("idCadIntTran")]
        public string idCadIntTran { get; set; }
    }
}
