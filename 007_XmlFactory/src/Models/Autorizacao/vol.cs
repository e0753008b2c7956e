/*
 * Maps one transported volume group to a vol element, which Transp holds as a repeatable list.
 */
using System.Xml.Serialization;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Every field is optional. lacres writes one lacres element per item of the Lacres list and
    /// none when the list is null or empty. Weights and counts stay strings formatted by the
    /// caller.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("vol")]
    public class Vol
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("qVol")]
        public string? qVol { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("esp")]
        public string? esp { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("marca")]
        public string? marca { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nVol")]
        public string? nVol { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pesoL")]
        public string? pesoL { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pesoB")]
        public string? pesoB { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("lacres")]
        public System.Collections.Generic.List<Lacres>? lacres { get; set; }
    }
}
