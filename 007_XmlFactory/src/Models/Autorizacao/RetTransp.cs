/*
 * Maps the transport retention group, retTransp, which Transp carries as an optional single
 * element.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// All six values are strings, CFOP included, unlike the int CFOP in Prod. None of them is
    /// written as a default 0 when unset, and null ones are omitted.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("retTransp")]
    public class RetTransp
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vServ")]
        public string vServ { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vBCRet")]
        public string vBCRet { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pICMSRet")]
        public string pICMSRet { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vICMSRet")]
        public string vICMSRet { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CFOP")]
        public string CFOP { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cMunFG")]
        public string cMunFG { get; set; }
    }
}
