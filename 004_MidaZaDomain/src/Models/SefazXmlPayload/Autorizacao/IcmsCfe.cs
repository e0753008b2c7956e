/*
 * Maps four elements under the ICMS XML type for XmlSerializer. Orig, a byte, is always written,
 * and the other three are omitted when null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMS")]
    [ExcludeFromCodeCoverage]
    public class IcmsCfe
    {
        /// <summary>
        /// The element name is Orig with a capital O. XML names are case-sensitive, so &lt;orig&gt;
        /// would not bind here.
        /// </summary>
        [XmlElement("Orig")]
        public virtual byte Orig { get; set; }

        [XmlElement("CST")]
        public virtual string CST { get; set; }

        [XmlElement("pICMS")]
        public virtual string PercentualIcms { get; set; }

        [XmlElement("vICMS")]
        public virtual string ValorIcms { get; set; }

    }
}
