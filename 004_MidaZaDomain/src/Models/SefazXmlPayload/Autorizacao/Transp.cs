using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    /// <summary>
    /// Child groups are written in declaration order, and this order is kept in the XML.
    /// </summary>
    [XmlType("transp"), Serializable]
    [ExcludeFromCodeCoverage]
    public class Transp
    {
        /// <summary>
        /// 0-Contrata&ccedil;&atilde;o do Frete por conta do Remetente (CIF)
        /// 1-Contrata&ccedil;&atilde;o do Frete por conta do Destinat&aacute;rio (FOB)
        /// 2-Contrata&ccedil;&atilde;o do Frete por conta de Terceiros
        /// 3-Transporte Pr&oacute;prio por conta do Remetente
        /// 4-Transporte Pr&oacute;prio por conta do Destinat&aacute;rio
        /// 9-Sem Ocorr&ecirc;ncia de Transporte
        /// </summary>
        [XmlElement("modFrete")]
        public string modFrete { get; set; }
        /// <summary>
        /// A null group is left out of transp.
        /// </summary>
        [XmlElement("transporta")]
        public Transporta transporta { get; set; }
        [XmlElement("retTransp")]
        public RetTransp retTransp { get; set; }

        /// <summary>
        /// Grupo de Informa√ß√µes do ve√≠culo de transporte onde a NF-e vinculada ser√° transportada. (XML NF-e original)
        /// </summary>
        [XmlElement("veicTransp")]
        public VeicTransp veicTransp { get; set; }
        /// <summary>
        /// Each list entry is written as its own reboque element, with no wrapper element.
        /// </summary>
        [XmlElement("reboque")]
        public List<Reboque> reboque { get; set; }

        /// <summary>
        /// Grupo de Informa√ß√µes do vag√£o transportador da mercadoria
        /// </summary>
        [XmlElement("vagao")]
        public string vagao { get; set; }

        [XmlElement("balsa")]
        public string balsa { get; set; }
        /// <summary>
        /// Each volume becomes its own vol element; a null list writes none.
        /// </summary>
        [XmlElement("vol")]
        public List<Vol> vol { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public Transp() { }

    }
}
