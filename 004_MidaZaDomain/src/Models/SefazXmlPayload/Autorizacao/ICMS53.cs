/*
 * Maps the XML child elements of this group for XmlSerializer in declaration order. Null strings
 * are omitted and orig is always written.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMS")]
    [ExcludeFromCodeCoverage]
    public class ICMS53
    {
        [XmlElement("orig")]
        public virtual byte orig { get; set; }

        [XmlElement("CST")]
        public virtual string CST { get; set; }
        /// <summary>
        /// These one-line properties are not virtual, unlike orig, CST and vICMSMonoDif.
        /// XmlSerializer maps both kinds the same way.
        /// </summary>
        [XmlElement("qBCMono")] public string qBCMono { get; set; }
        [XmlElement("adRemICMS")] public string adRemICMS { get; set; }
        [XmlElement("vICMSMonoOp")] public string vICMSMonoOp { get; set; }
        [XmlElement("pDif")] public string pDif { get; set; }
        /// <summary>
        /// Declared between pDif and vICMSMono, so its element is emitted between them.
        /// </summary>
        [XmlElement("vICMSMonoDif")]
        public virtual string vICMSMonoDif { get; set; }
        [XmlElement("vICMSMono")] public string vICMSMono { get; set; }
    }
}
