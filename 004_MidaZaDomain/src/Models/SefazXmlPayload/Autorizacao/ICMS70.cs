/*
 * Maps the largest flat set of elements shown here for XmlSerializer. Each property's element name
 * comes from its XmlElement, and output follows declaration order. A string property set to null
 * drops its element, so the caller picks the set of elements by which properties it fills. orig, a
 * byte, always appears. Values are strings, so decimal formatting and separators are written
 * exactly as the caller gives them; 12.5 and "12.50" give different text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMS")]
    [ExcludeFromCodeCoverage]
    public class ICMS70
    {
        /// <summary>
        /// A byte always serializes, so &lt;orig&gt; is present even if the caller never sets it,
        /// written as 0.
        /// </summary>
        [XmlElement("orig")]
        public virtual byte orig { get; set; }

        [XmlElement("CST")]
        public virtual string CST { get; set; }

        /// <summary>
        /// modBC is a string, not a number, so the text given, such as "3", is written verbatim,
        /// and an empty string still yields an empty &lt;modBC/&gt; element where null would omit
        /// it.
        /// </summary>
        [XmlElement("modBC")]
        public virtual string modBC { get; set; }

        [XmlElement("pRedBC")]
        public virtual string pRedBC { get; set; }

        [XmlElement("vBC")]
        public virtual string vBC { get; set; }

        [XmlElement("pICMS")]
        public virtual string pICMS { get; set; }

        [XmlElement("vICMS")]
        public virtual string vICMS { get; set; }

        /// <summary>
        /// The FCP triple is declared after vICMS, so in the output it follows the own-operation
        /// values and comes before the ST group at modBCST.
        /// </summary>
        [XmlElement("vBCFCP")]
        public virtual string vBCFCP { get; set; }

        [XmlElement("pFCP")]
        public virtual string pFCP { get; set; }

        [XmlElement("vFCP")]
        public virtual string vFCP { get; set; }

        /// <summary>
        /// From here to vICMSST the substitution values are written as a block. Leaving all six
        /// null removes the block entirely.
        /// </summary>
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

        /// <summary>
        /// The retained-value elements follow vICMSST because of declaration order. Reordering
        /// these properties would change the element sequence in the XML.
        /// </summary>
        [XmlElement("vBCSTRet")]
        public virtual string vBCSTRet { get; set; }

        [XmlElement("pST")]
        public virtual string pST { get; set; }

        [XmlElement("vICMSSubstituto")]
        public virtual string vICMSSubstituto { get; set; }

        [XmlElement("vICMSSTRet")]
        public virtual string vICMSSTRet { get; set; }

        [XmlElement("vBCFCPST")]
        public virtual string vBCFCPST { get; set; }

        [XmlElement("pFCPST")]
        public virtual string pFCPST { get; set; }

        [XmlElement("vFCPST")]
        public virtual string vFCPST { get; set; }

        [XmlElement("vBCFCPSTRet")]
        public virtual string vBCFCPSTRet { get; set; }

        [XmlElement("pFCPSTRet")]
        public virtual string pFCPSTRet { get; set; }

        [XmlElement("vFCPSTRet")]
        public virtual string vFCPSTRet { get; set; }

        /// <summary>
        /// The four Efet elements are written after the FCP retained triple. Each is omitted
        /// independently when null.
        /// </summary>
        [XmlElement("pRedBCEfet")]
        public virtual string pRedBCEfet { get; set; }

        [XmlElement("vBCEfet")]
        public virtual string vBCEfet { get; set; }

        [XmlElement("pICMSEfet")]
        public virtual string pICMSEfet { get; set; }

        [XmlElement("vICMSEfet")]
        public virtual string vICMSEfet { get; set; }

        /// <summary>
        /// vICMSDeson and motDesICMS begin the relief section. The existing note on indDeduzDeson
        /// covers its place.
        /// </summary>
        [XmlElement("vICMSDeson")]
        public virtual string vICMSDeson { get; set; }

        [XmlElement("motDesICMS")]
        public virtual string motDesICMS { get; set; }

        /// <summary>
        /// indDeduzDeson is a string, so the caller supplies the exact indicator text. It closes
        /// the ICMS relief group, before the substitution relief.
        /// </summary>
        [XmlElement("indDeduzDeson")]
        public virtual string indDeduzDeson { get; set; }

        /// <summary>
        /// The substitution relief pair ends the element list, so these are the last children
        /// written.
        /// </summary>
        [XmlElement("vICMSSTDeson")]
        public virtual string vICMSSTDeson { get; set; }

        [XmlElement("motDesICMSST")]
        public virtual string motDesICMSST { get; set; }
    }
}
