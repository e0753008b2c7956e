/*
 * Maps the arma element for XmlSerializer as four string children, written verbatim, with null
 * properties left out of the output.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("arma")]
    public class Armamento
    {
        [XmlElement("tpArma")]
        public string TipoArma { get; set; }

        [XmlElement("nSerie")]
        public string NumeroSerie { get; set; }

        [XmlElement("nCano")]
        public string NumeroCano { get; set; }

        [XmlElement("descr")]
        public string Descricao { get; set; }
    }
}
