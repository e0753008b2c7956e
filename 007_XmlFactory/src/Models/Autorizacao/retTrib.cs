/*
 * Maps the retained tax totals, retTrib, which the total class holds as one optional group.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// All seven amounts are strings, so the caller fixes their decimal format and separators. Any
    /// left null drop out of the output even though none is annotated nullable.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("retTrib")]
    public class retTrib
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vRetPIS")]
        public string vRetPIS { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vRetCOFINS")]
        public string vRetCOFINS { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vRetCSLL")]
        public string vRetCSLL { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vBCIRRF")]
        public string vBCIRRF { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vIRRF")]
        public string vIRRF { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vBCRetPrev")]
        public string vBCRetPrev { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vRetPrev")]
        public string vRetPrev { get; set; }
    }
}
