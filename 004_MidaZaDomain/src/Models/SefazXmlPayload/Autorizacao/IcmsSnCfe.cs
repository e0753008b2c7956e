/*
 * Maps four elements under the ICMSSN XML type for XmlSerializer. It uses Orig with a capital O
 * and CSOSN, and null strings are omitted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMSSN")]
    [ExcludeFromCodeCoverage]
    public class IcmsSnCfe
    {
        /// <summary>
        /// This byte is always written as &lt;Orig&gt;, even when 0.
        /// </summary>
        [XmlElement("Orig")]
        public virtual byte Orig { get; set; }

        [XmlElement("CSOSN")]
        public virtual string CSOSN { get; set; }

        [XmlElement("pICMS")]
        public virtual string PercentualIcms { get; set; }

        [XmlElement("vICMS")]
        public virtual string ValorIcms { get; set; }
    }
}
