/*
 * Maps a referenced producer invoice to the refNFP element, with a CNPJ slot, a CPF slot and IE.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// cUF as an int is written on every serialization, defaulting to 0. The remaining values are
    /// strings, and CNPJ, CPF and IE are left out when null, so the caller chooses which document
    /// identifies the producer.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("refNFP")]
    public class refNFP
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cUF")]
        public int cUF { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AAMM")]
        public string AAMM { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CNPJ")]
        public string? CNPJ { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CPF")]
        public string? CPF { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IE")]
        public string? IE { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mod")]
        public string mod { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("serie")]
        public string serie { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nNF")]
        public string nNF { get; set; }
    }
}
