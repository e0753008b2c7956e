/*
 * Wraps only a CST code in a PISNT element; a null CST yields an empty element.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("PISNT")]
    public class PISNT
    {
        [XmlElement("CST")]
        public string CST { get; set; }
    }
}
