/*
 * Maps a pickup location to the retirada element. Portuguese property names are bound to the short
 * element names such as xLgr and cMun. Strings set to null are omitted whether or not they are
 * annotated nullable.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Cnpj and Cpf are both optional and nothing here picks between them, so whichever are set are
    /// written, both if both are. CodigoMunicipio is an int and is always written, as 0 when unset,
    /// while CodigoPais stays a string that can be omitted.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("retirada")]
    public class Retirada
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CNPJ")]
        public string? Cnpj { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CPF")]
        public string? Cpf { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xNome")]
        public string? Nome { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xLgr")]
        public string Logradouro { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nro")]
        public string Numero { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xCpl")]
        public string? Complemento { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xBairro")]
        public string Bairro { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cMun")]
        public int CodigoMunicipio { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xMun")]
        public string Municipio { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UF")]
        public string Uf { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CEP")]
        public string Cep { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cPais")]
        public string? CodigoPais { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xPais")]
        public string? Pais { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fone")]
        public string? Fone { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("email")]
        public string? Email { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IE")]
        public string? IE { get; set; }
    }
}
