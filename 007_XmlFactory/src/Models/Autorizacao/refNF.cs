/*
 * Maps a referenced invoice group for XmlSerializer, with the elements cUF, AAMM, CNPJ, mod, serie
 * and nNF.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// cUF is an int and is always written, as 0 when unset. AAMM, serie and nNF are strings, so
    /// any leading zeros are kept as supplied.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("retNF")]
    public class refNF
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
