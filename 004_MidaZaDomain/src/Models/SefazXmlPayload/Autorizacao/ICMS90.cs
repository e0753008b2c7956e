/*
 * Maps the elements of this group for XmlSerializer. Unlike the sibling classes typed as ICMS, its
 * XmlType name is ICMS90. Output follows declaration order, and each null string is dropped. vBC
 * is declared before pRedBC here, the reverse of ICMS70, so the two classes emit those elements in
 * different sequences.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ICMS90")]
    public class ICMS90
    {
        /// <summary>
        /// As a byte, orig is always emitted, with 0 when unset. A value above 255 cannot be
        /// stored.
        /// </summary>
        [XmlElement("orig")]
        public virtual byte orig { get; set; }

        [XmlElement("CST")]
        public virtual string CST { get; set; }

        /// <summary>
        /// modBC, vBC and pRedBC are written in this order. Swapping the declarations swaps the
        /// elements.
        /// </summary>
        [XmlElement("modBC")]
        public virtual string modBC { get; set; }

        [XmlElement("vBC")]
        public virtual string vBC { get; set; }

        [XmlElement("pRedBC")]
        public virtual string pRedBC { get; set; }

        [XmlElement("pICMS")]
        public virtual string pICMS { get; set; }

        [XmlElement("vICMS")]
        public virtual string vICMS { get; set; }

        /// <summary>
        /// The FCP triple sits between vICMS and modBCST. There are no retained or Efet groups in
        /// this class, so the ST block leads directly to vBCFCPST.
        /// </summary>
        [XmlElement("vBCFCP")]
        public virtual string vBCFCP { get; set; }

        [XmlElement("pFCP")]
        public virtual string pFCP { get; set; }

        [XmlElement("vFCP")]
        public virtual string vFCP { get; set; }

        [XmlElement("modBCST")]
        public virtual string modBCST { get; set; }

        [XmlElement("pMVAST")]
        public virtual string pMVAST { get; set; }

        [XmlElement("pRedBCST")]
        public virtual string pRedBCST { get; set; }

        [XmlElement("vBCST")]
        public virtual string vBCST { get; set; }

        [XmlElement("pICMSST")]
        public virtual string pICMSST { get; set; }

        [XmlElement("vICMSST")]
        public virtual string vICMSST { get; set; }

        [XmlElement("vBCFCPST")]
        public virtual string vBCFCPST { get; set; }

        [XmlElement("pFCPST")]
        public virtual string pFCPST { get; set; }

        [XmlElement("vFCPST")]
        public virtual string vFCPST { get; set; }

        /// <summary>
        /// The relief pairs come after the FCP substitution fields, the deduction indicator closing
        /// the first pair's group. Each member of a pair is omitted on its own when null.
        /// </summary>
        [XmlElement("vICMSDeson")]
        public virtual string vICMSDeson { get; set; }

        [XmlElement("motDesICMS")]
        public virtual string motDesICMS { get; set; }

        /// <summary>
        /// indDeduzDeson is a string, so the exact indicator text is written, and null omits it
        /// like the others.
        /// </summary>
        [XmlElement("indDeduzDeson")]
        public virtual string indDeduzDeson { get; set; }

        /// <summary>
        /// These two close the element list, after indDeduzDeson.
        /// </summary>
        [XmlElement("vICMSSTDeson")]
        public virtual string vICMSSTDeson { get; set; }

        [XmlElement("motDesICMSST")]
        public virtual string motDesICMSST { get; set; }
    }
}
