/*
 * Wraps a single string, nLacre, in a lacres element; a null value writes the element with no
 * child.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("lacres")]
    public class Lacres
    {
        [XmlElement("nLacre")]
        public string nLacre { get; set; }
    }
}
