/*
 * Maps the dest element. CNPJ, CPF and idEstrangeiro are independent properties, so nothing in
 * this class stops more than one of them being set. The address comes from the nested enderDest
 * type.
 */
using System;
using System.Xml.Serialization;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("dest")]
    public class dest
    {
        [XmlElement("CNPJ")]
        public string CNPJ { get; set; }

        [XmlElement("CPF")]
        public string CPF { get; set; }

        [XmlElement("idEstrangeiro")]
        public string idEstrangeiro { get; set; }

        [XmlElement("xNome")]
        public string xNome { get; set; }

        /// <summary>
        /// A null enderDest omits the whole address element.
        /// </summary>
        [XmlElement("enderDest")]
        public enderDest enderDest { get; set; }

        [XmlElement("indIEDest")]
        public string indIEDest { get; set; }

        [XmlElement("IE")]
        public string IE { get; set; }

        [XmlElement("ISUF")]
        public string ISUF { get; set; }

        [XmlElement("IM")]
        public string IM { get; set; }

        [XmlElement("email")]
        public string email { get; set; }
    }
}
