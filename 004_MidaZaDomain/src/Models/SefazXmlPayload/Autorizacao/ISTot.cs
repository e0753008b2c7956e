/*
 * Wraps one string total, vIS, in an ISTot element; a null value leaves that element with no
 * children.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ISTot")]
    public class ISTot
    {
        [XmlElement("vIS")]
        public string vIS { get; set; }
    }
}
