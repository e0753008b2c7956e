/*
 * Maps a batch tracking group to the rastro element; Prod.RastroList writes one rastro per item.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Every property is an optional string, so dates and quantities arrive already formatted, and
    /// any left null are left out of the element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("rastro")]
    public class Rastro
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nLote")]
        public string? nLote { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("qLote")]
        public string? qLote { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dFab")]
        public string? dFab { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dVal")]
        public string? dVal { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cAgreg")]
        public string? cAgreg { get; set; }
    }
}
