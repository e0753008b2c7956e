/*
 * Maps the comb element. Every property is virtual and every string is written verbatim, while the
 * nested CIDE, encerrante and origComb elements come from other model types. Null members are left
 * out of the output.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("comb")]
    public class Comb
    {
        /// <summary>
        /// Starts origComb as an empty list so entries can be added without a null check; an empty
        /// list emits no origComb element.
        /// </summary>
        public Comb()
        {
            this.origComb = new List<origComb>();
        }

        [XmlElement("cProdANP")]
        public virtual string cProdANP { get; set; }

        [XmlElement("pMixGN")]
        public virtual string pMixGN { get; set; }

        [XmlElement("descANP")]
        public virtual string descANP { get; set; }

        [XmlElement("pGLP")]
        public virtual string pGLP { get; set; }

        [XmlElement("pGNn")]
        public virtual string pGNn { get; set; }

        [XmlElement("pGNi")]
        public virtual string pGNi { get; set; }

        [XmlElement("vPart")]
        public virtual string vPart { get; set; }

        [XmlElement("CODIF")]
        public virtual string CODIF { get; set; }

        [XmlElement("qTemp")]
        public virtual string qTemp { get; set; }

        [XmlElement("UFCons")]
        public virtual string UFCons { get; set; }

        [XmlElement("CIDE")]
        public virtual Cide CIDE { get; set; }

        [XmlElement("encerrante")]
        public virtual Encerrante encerrante { get; set; }


        [XmlElement("pBio")]
        public virtual string pBio { get; set; }

        /// <summary>
        /// XmlElement on a list writes each entry as a repeated origComb element directly inside
        /// comb, with no wrapper.
        /// </summary>
        [XmlElement("origComb")]
        public virtual List<origComb> origComb { get; set; }
    }
}
