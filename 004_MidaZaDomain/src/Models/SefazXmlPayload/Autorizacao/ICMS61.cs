/*
 * Maps orig, CST and three elements with a Ret suffix for XmlSerializer, written in declaration
 * order, with null strings omitted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMS")]
    [ExcludeFromCodeCoverage]
    public class ICMS61
    {
        /// <summary>
        /// orig is a byte, so it is written even at 0 and cannot be left out.
        /// </summary>
        [XmlElement("orig")]
        public virtual byte orig { get; set; }

        [XmlElement("CST")]
        public virtual string CST { get; set; }

        [XmlElement("qBCMonoRet")]
        public virtual string qBCMonoRet { get; set; }

        [XmlElement("adRemICMSRet")]
        public virtual string adRemICMSRet { get; set; }

        [XmlElement("vICMSMonoRet")]
        public virtual string vICMSMonoRet { get; set; }
    }
}
