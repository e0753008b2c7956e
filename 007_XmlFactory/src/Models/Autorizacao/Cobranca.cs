/*
 * Maps cobr with optional pag and fat children and a list of dup entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("cobr")]
    public class Cobranca
    {
        [XmlElement("pag")]
        public Pag Pagamento { get; set; }

        [XmlElement("fat")]
        public Fat Fatura { get; set; }

        /// <summary>
        /// Each list item becomes its own dup element with no wrapper element; a null or empty list
        /// writes none.
        /// </summary>
        [XmlElement("dup")] public List<Dup> Duplicata { get; set; }
    }
}
