/*
 * Maps one trailer entry to a reboque element for XmlSerializer.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Transp holds these as a list and writes one reboque per item; null fields emit nothing.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("reboque")]
    public class Reboque
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("placa")]
        public string? placa { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UF")]
        public string? UF { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RNTC")]
        public string? RNTC { get; set; }
    }
}
