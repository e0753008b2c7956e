/*
 * Wraps only a CST code in a PISSN element; a null CST yields an empty element.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("PISSN")]
    public class PISSN
    {
        [XmlElement("CST")]
        public string CST { get; set; }
    }
}
