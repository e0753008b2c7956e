/*
 * Maps the elements of an ICMSPart XML type for XmlSerializer, in declaration order, with null
 * strings omitted and orig always written. The list has the own-operation values, then the ST
 * values and the FCP ST triple, and it closes with pBCOp and UFST. It has no single FCP triple and
 * no relief fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMSPart")]
    [ExcludeFromCodeCoverage]
    public class ICMSPart
    {
        /// <summary>
        /// Written on every serialization because a byte cannot be null. A missing &lt;orig&gt;
        /// reads back as 0.
        /// </summary>
        [XmlElement("orig")]
        public virtual byte orig { get; set; }

        [XmlElement("CST")]
        public virtual string CST { get; set; }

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

        [XmlElement("vBCFCPST")]
        public virtual string vBCFCPST { get; set; }

        [XmlElement("pFCPST")]
        public virtual string pFCPST { get; set; }

        [XmlElement("vFCPST")]
        public virtual string vFCPST { get; set; }

        /// <summary>
        /// pBCOp and UFST are declared last, so they follow vFCPST in the output. Both are plain
        /// strings written as given.
        /// </summary>
        [XmlElement("pBCOp")]
        public virtual string pBCOp { get; set; }

        [XmlElement("UFST")]
        public virtual string UFST { get; set; }
    }
}
