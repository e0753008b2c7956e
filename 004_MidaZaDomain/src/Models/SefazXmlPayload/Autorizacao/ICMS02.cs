/*
 * Maps five XML child elements to properties for XmlSerializer, which writes them in declaration
 * order; each string property is left out when null, while the byte orig is always written.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMS")]
    [ExcludeFromCodeCoverage]
    public class ICMS02
    {
        /// <summary>
        /// Being a byte, orig is emitted even at 0 and holds 0–255. Reading a document without this
        /// element leaves 0, which looks the same as an explicit zero.
        /// </summary>
        [XmlElement("orig")]
        public virtual byte orig { get; set; }

        [XmlElement("CST")]
        public virtual string CST { get; set; }

        [XmlElement("qBCMono")]
        public virtual string qBCMono { get; set; }

        [XmlElement("adRemICMS")]
        public virtual string adRemICMS { get; set; }

        [XmlElement("vICMSMono")]
        public virtual string vICMSMono { get; set; }
    }
}
