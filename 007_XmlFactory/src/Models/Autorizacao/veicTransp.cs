/*
 * Maps the transporting vehicle to the veicTransp element inside Transp.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Has the same three fields as Reboque, but placa and UF lack nullable annotations; null
    /// values are still omitted.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("veicTransp")]
    public class VeicTransp
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("placa")]
        public string placa { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UF")]
        public string UF { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RNTC")]
        public string? RNTC { get; set; }
    }
}
