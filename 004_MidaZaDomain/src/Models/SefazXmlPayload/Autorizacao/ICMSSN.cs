/*
 * Maps the elements of an ICMSSN XML type for XmlSerializer. It uses CSOSN where the other classes
 * use CST and ends with the pCredSN and vCredICMSSN pair. Elements follow declaration order, so
 * the own-operation group comes first, then ST, retained values, FCP ST pairs and Efet values.
 * Each string left null is omitted, and orig, a byte, is always written.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMSSN")]
    [ExcludeFromCodeCoverage]
    public class ICMSSN
    {
        [XmlElement("orig")]
        public virtual byte orig { get; set; }

        /// <summary>
        /// The element is named CSOSN, not CST, so a document carrying CST will not fill this
        /// property when read.
        /// </summary>
        [XmlElement("CSOSN")]
        public virtual string CSOSN { get; set; }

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

        [XmlElement("vBCSTRet")]
        public virtual string vBCSTRet { get; set; }

        [XmlElement("pST")]
        public virtual string pST { get; set; }

        /// <summary>
        /// The property name differs from the element name. Renaming ValorIcmsSubstituto leaves the
        /// XML unchanged, but editing the attribute string changes the element written and read.
        /// </summary>
        [XmlElement("vICMSSubstituto")]
        public string ValorIcmsSubstituto { get; set; }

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
        /// These four Efet properties are non-virtual, unlike their neighbours. Serialization
        /// treats them the same.
        /// </summary>
        [XmlElement("pRedBCEfet")]
        public string pRedBCEfet { get; set; }

        [XmlElement("vBCEfet")]
        public string vBCEfet { get; set; }

        [XmlElement("pICMSEfet")]
        public string pICMSEfet { get; set; }

        [XmlElement("vICMSEfet")]
        public string vICMSEfet { get; set; }

        /// <summary>
        /// pCredSN and vCredICMSSN are the last two elements, written after vICMSEfet when not
        /// null.
        /// </summary>
        [XmlElement("pCredSN")]
        public virtual string pCredSN { get; set; }

        [XmlElement("vCredICMSSN")]
        public virtual string vCredICMSSN { get; set; }
    }
}
