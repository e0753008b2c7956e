/*
 * Carries the nine values of an ICMSUFDest element as strings for XmlSerializer. None is computed
 * or checked against another, so the code that fills the object must keep the bases, percentages
 * and amounts consistent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ICMSUFDest")]
    public class ICMSUFDest
    {
        /// <summary>
        /// A null property is left out of the output rather than written as an empty element.
        /// </summary>
        [XmlElement("vBCUFDest")]
        public string vBCUFDest { get; set; }

        [XmlElement("vBCFCPUFDest")]
        public string vBCFCPUFDest { get; set; }

        [XmlElement("pFCPUFDest")]
        public string pFCPUFDest { get; set; }

        [XmlElement("pICMSUFDest")]
        public string pICMSUFDest { get; set; }

        [XmlElement("pICMSInter")]
        public string pICMSInter { get; set; }

        [XmlElement("pICMSInterPart")]
        public string pICMSInterPart { get; set; }

        [XmlElement("vFCPUFDest")]
        public string vFCPUFDest { get; set; }

        [XmlElement("vICMSUFDest")]
        public string vICMSUFDest { get; set; }

        [XmlElement("vICMSUFRemet")]
        public string vICMSUFRemet { get; set; }
    }
}
