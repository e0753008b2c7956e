/*
 * Maps ten XML child elements for XmlSerializer: five like those in ICMS02, then a retention
 * triple and a reduction pair. They are emitted in declaration order, and any property left null
 * is omitted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMS")]
    [ExcludeFromCodeCoverage]
    public class ICMS15
    {
        /// <summary>
        /// A byte, so orig is written even when unset, as &lt;orig&gt;0&lt;/orig&gt;, and a missing
        /// element reads back as 0.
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

        /// <summary>
        /// Declared after vICMSMono, so these three elements follow it in the output. Moving a
        /// property here moves its element.
        /// </summary>
        [XmlElement("qBCMonoReten")]
        public virtual string qBCMonoReten { get; set; }

        [XmlElement("adRemICMSReten")]
        public virtual string adRemICMSReten { get; set; }

        [XmlElement("vICMSMonoReten")]
        public virtual string vICMSMonoReten { get; set; }

        /// <summary>
        /// Each of these two is written or skipped by its own null check. Nothing here requires
        /// them to be set together.
        /// </summary>
        [XmlElement("pRedAdRem")]
        public virtual string pRedAdRem { get; set; }

        [XmlElement("motRedAdRem")]
        public virtual string motRedAdRem { get; set; }
    }
}
