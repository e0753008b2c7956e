/*
 * Maps a flat list of total elements under the ICMSTot XML type for XmlSerializer. Every property
 * is a string, including values that are numeric in the XML, so there is no byte that is always
 * written. A default instance serializes with no child elements at all. Output follows declaration
 * order, so the ICMS, FCP, ST and mono totals come before vProd through vTotTrib.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ICMSTot")]
    public class ICMSTot
    {
        /// <summary>
        /// The text is written exactly as set, so the caller decides the decimal places. For
        /// example, "100" and "100.00" produce different element content.
        /// </summary>
        [XmlElement("vBC")]
        public string vBC { get; set; }


        [XmlElement("vICMS")]
        public string vICMS { get; set; }


        [XmlElement("vICMSDeson")]
        public string vICMSDeson { get; set; }


        [XmlElement("vFCPUFDest")]
        public string vFCPUFDest { get; set; }


        [XmlElement("vICMSUFDest")]
        public string vICMSUFDest { get; set; }


        [XmlElement("vICMSUFRemet")]
        public string vICMSUFRemet { get; set; }


        [XmlElement("vFCP")]
        public string vFCP { get; set; }


        [XmlElement("vBCST")]
        public string vBCST { get; set; }


        [XmlElement("vST")]
        public string vST { get; set; }


        [XmlElement("vFCPST")]
        public string vFCPST { get; set; }


        [XmlElement("vFCPSTRet")]
        public string vFCPSTRet { get; set; }


        /// <summary>
        /// The mono totals come in pairs, qBCMono/vICMSMono, then the Reten and Ret pairs. Each
        /// element is omitted alone when null.
        /// </summary>
        [XmlElement("qBCMono")]
        public string qBCMono { get; set; }


        [XmlElement("vICMSMono")]
        public string vICMSMono { get; set; }


        [XmlElement("qBCMonoReten")]
        public string qBCMonoReten { get; set; }


        [XmlElement("vICMSMonoReten")]
        public string vICMSMonoReten { get; set; }


        [XmlElement("qBCMonoRet")]
        public string qBCMonoRet { get; set; }


        [XmlElement("vICMSMonoRet")]
        public string vICMSMonoRet { get; set; }


        /// <summary>
        /// From vProd onward the elements are written after the mono totals. Moving any of these
        /// declarations moves its element in the output.
        /// </summary>
        [XmlElement("vProd")]
        public string vProd { get; set; }

        [XmlElement("vFrete")]
        public string vFrete { get; set; }

        [XmlElement("vSeg")]
        public string vSeg { get; set; }

        [XmlElement("vDesc")]
        public string vDesc { get; set; }

        [XmlElement("vII")]
        public string vII { get; set; }

        [XmlElement("vIPI")]
        public string vIPI { get; set; }

        [XmlElement("vIPIDevol")]
        public string vIPIDevol { get; set; }

        [XmlElement("vPIS")]
        public string vPIS { get; set; }

        [XmlElement("vCOFINS")]
        public string vCOFINS { get; set; }

        [XmlElement("vOutro")]
        public string vOutro { get; set; }

        /// <summary>
        /// vNF and vTotTrib are the last two elements. The serializer does not check that vNF is
        /// consistent with the other totals.
        /// </summary>
        [XmlElement("vNF")]
        public string vNF { get; set; }

        [XmlElement("vTotTrib")]
        public string vTotTrib { get; set; }
    }
}
