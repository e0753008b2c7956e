/*
 * Maps the transport group, transp, for XmlSerializer and joins Transporta, RetTransp, VeicTransp,
 * Reboque and Vol under it.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Only modFrete has no nullable annotation. reboque and vol write one element per list item
    /// with no wrapper, and vagao and balsa are plain optional strings. Any null member emits
    /// nothing.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("transp")]
    public class Transp
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("modFrete")]
        public string modFrete { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("transporta")]
        public Transporta? transporta { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("retTransp")]
        public RetTransp? retTransp { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("veicTransp")]
        public VeicTransp? veicTransp { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("reboque")]
        public System.Collections.Generic.List<Reboque>? reboque { get; set; }


        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vagao")]
        public string? vagao { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("balsa")]
        public string? balsa { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vol")]
        public System.Collections.Generic.List<Vol>? vol { get; set; }
    }
}
