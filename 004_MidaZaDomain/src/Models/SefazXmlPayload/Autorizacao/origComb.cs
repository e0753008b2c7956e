/*
 * Maps three strings of an origComb element, and null values are omitted from the output. The
 * properties are virtual, so a derived class may override them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("origComb")]
    public class origComb
    {
        [XmlElement("indImport")]
        public virtual string indImport { get; set; }

        [XmlElement("cUFOrig")]
        public virtual string cUFOrig { get; set; }

        [XmlElement("pOrig")]
        public virtual string pOrig { get; set; }
    }
}
