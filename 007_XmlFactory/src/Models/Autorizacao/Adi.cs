/*
 * Maps one adi element for XmlSerializer. Each string property is written as the child named in
 * its XmlElement attribute, exactly as set, and a null property produces no element.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("adi")]
    public class Adi
    {
        [XmlElement("nAdicao")]
        public string NumeroAdicao { get; set; }

        [XmlElement("nSeqAdic")]
        public string NumeroSequenciaAdicao { get; set; }

        [XmlElement("cFabricante")]
        public string CodigoFabricante { get; set; }

        [XmlElement("vDescDI")]
        public string ValorDescontoDeclaracaoImportacao { get; set; }

        [XmlElement("nDraw")]
        public string NumeroDrawback { get; set; }
    }
}
