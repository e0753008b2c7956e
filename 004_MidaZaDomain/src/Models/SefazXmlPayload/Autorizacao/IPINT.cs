/*
 * Wraps a single CST code in an IPINT element; a null CST leaves the element empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("IPINT")]
    public class IPINT
    {
        [XmlElement("CST")]
        public string CST { get; set; }
    }
}
