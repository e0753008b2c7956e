using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using MidaZa.Domain.Util;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    /// <summary>
    /// Property names are readable while element names follow the XML tags; renaming a property
    /// does not change the XML, but changing the attribute text does.
    /// </summary>
    [XmlType("retirada"), Serializable]
    [ExcludeFromCodeCoverage]
    public class Retirada
    {
        /// <summary>
        /// CNPJ do recebedor de mercadoria na retirada
        /// </summary>
        [XmlElement("CNPJ")]
        public string Cnpj { get; set; }

        /// <summary>
        /// CPF do recebedor de mercadoria na retirada
        /// </summary>
        [XmlElement("CPF")]
        public string Cpf { get; set; }

        /// <summary>
        /// Nome do recebedor de mercadoria na retirada
        /// </summary>
        [XmlElement("xNome")]
        public string Nome { get; set; }

        /// <summary>
        /// Logradouro
        /// </summary>
        [XmlElement("xLgr")]
        public string Logradouro { get; set; }

        /// <summary>
        /// Numero
        /// </summary>
        [XmlElement("nro")]
        public string Numero { get; set; }

        /// <summary>
        /// Complemento
        /// </summary>
        [XmlElement("xCpl")]
        public string Complemento { get; set; }

        /// <summary>
        /// Bairro
        /// </summary>
        [XmlElement("xBairro")]
        public string Bairro { get; set; }

        /// <summary>
        /// Codigo do municipio
        /// </summary>
        [XmlElement("cMun")]
        public int CodigoMunicipio { get; set; }

        /// <summary>
        ///Nome do municipio
        /// </summary>
        [XmlElement("xMun")]
        public string Municipio { get; set; }

        /// <summary>
        /// UF do recebedor de mercadoria na retirada
        /// </summary>
        [XmlElement("UF")]
        public string Uf { get; set; }

        /// <summary>
        ///Cep
        /// </summary>
        [XmlElement("CEP")]
        public string Cep { get; set; }

        /// <summary>
        /// CÛdigo do Pais
        /// </summary>
        [XmlElement("cPais")]
        public string CodigoPais { get; set; }

        /// <summary>
        /// Nome do pais
        /// </summary>
        [XmlElement("xPais")]
        public string Pais { get; set; }

        /// <summary>
        /// Telefone fixo
        /// </summary>
        [XmlElement("fone")]
        public string Fone { get; set; }

        /// <summary>
        /// Endereco de e-mail do recebedor de mercadoria na retirada   
        /// </summary>
        [XmlElement("email")]
        public string Email { get; set; }

        /// <summary>
        /// Inscri√ß√£o estadual do Cliente que receber„o produto <par>
        /// FacultÛtivo para o contribuinte
        /// </summary>
        [XmlElement("IE")]
        public string IE { get; set; }
    }
}
