/*
 * Maps the carrier data to the transporta element, which Transp holds as an optional single group.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// CNPJ and CPF are both optional and unchecked here, so the caller decides which to set. Only
    /// xNome lacks a nullable annotation, though XmlSerializer omits it too when it is null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("transporta")]
    public class Transporta
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CNPJ")]
        public string? CNPJ { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CPF")]
        public string? CPF { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xNome")]
        public string xNome { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IE")]
        public string? IE { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xEnder")]
        public string? xEnder { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xMun")]
        public string? xMun { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UF")]
        public string? UF { get; set; }
    }
}
