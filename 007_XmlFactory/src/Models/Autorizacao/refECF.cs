/*
 * Maps a reference to a fiscal coupon, the refECF element.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// All three values are plain strings, so leading zeros survive exactly as supplied.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("refECF")]
    public class refECF
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mod")]
        public string mod { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nECF")]
        public string nECF { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nCOO")]
        public string nCOO { get; set; }
    }
}
