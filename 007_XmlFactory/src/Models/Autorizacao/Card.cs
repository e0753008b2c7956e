/*
 * Maps the card element for XmlSerializer. All seven values are strings written verbatim, so any
 * number or code formatting, such as that of vTroco, must already be applied; null values are
 * omitted.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("card")]
    public class Card
    {
        [XmlElement("tpIntegra")]
        public string TipoIntegra { get; set; }

        [XmlElement("CNPJ")]
        public string Cnpj { get; set; }

        [XmlElement("tBand")]
        public string Bandeira { get; set; }

        [XmlElement("cAut")]
        public string CodigoAutenticacao { get; set; }

        [XmlElement("CNPJReceb")]
        public string CnpjRecebedor { get; set; }

        [XmlElement("idTermPag")]
        public string IdTermPag { get; set; }

        [XmlElement("vTroco")]
        public string ValorTroco { get; set; }
    }
}
