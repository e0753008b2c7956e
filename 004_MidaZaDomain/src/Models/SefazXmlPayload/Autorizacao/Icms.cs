/*
 * Maps a broad set of elements under the ICMS XML type for XmlSerializer. It covers own-operation
 * values, deferral fields, ST values, retained values, FCP groups, Efet values, relief fields and
 * a closing deduction indicator. The caller fills only the properties it needs, and the serializer
 * writes those in declaration order and skips each null string. orig, a byte, is always written.
 * Several properties carry descriptive names while their XmlElement keeps the short element name.
 * Only the attribute string affects the XML.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ICMS")]
    public class Icms
    {
        /// <summary>
        /// orig is always emitted because a byte has no null. An unset value gives
        /// &lt;orig&gt;0&lt;/orig&gt;.
        /// </summary>
        [XmlElement("orig")]
        public virtual byte orig { get; set; }

        [XmlElement("CST")]
        public virtual string CST { get; set; }

        [XmlElement("modBC")]
        public virtual string modBC { get; set; }

        [XmlElement("pRedBC")]
        public virtual string pRedBC { get; set; }

        /// <summary>
        /// cBenefRBC is declared right after pRedBC and before vBC, so its element sits between
        /// them in the output.
        /// </summary>
        [XmlElement("cBenefRBC")]
        public virtual string cBenefRBC { get; set; }

        [XmlElement("vBC")]
        public virtual string vBC { get; set; }

        [XmlElement("pICMS")]
        public virtual string pICMS { get; set; }

        /// <summary>
        /// vICMSOp, pDif and vICMSDif come before vICMS, so those deferral elements precede vICMS
        /// whenever they are set.
        /// </summary>
        [XmlElement("vICMSOp")]
        public virtual string vICMSOp { get; set; }

        [XmlElement("pDif")]
        public virtual string pDif { get; set; }

        [XmlElement("vICMSDif")]
        public virtual string vICMSDif { get; set; }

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
        /// The property is named ICMSSubstituto but serializes as vICMSSubstituto.
        /// </summary>
        [XmlElement("vICMSSubstituto")]
        public virtual string ICMSSubstituto { get; set; }

        [XmlElement("vICMSSTRet")]
        public virtual string vICMSSTRet { get; set; }

        /// <summary>
        /// Here the plain FCP triple is declared after the ST retained values, a different position
        /// from ICMS70, where it follows vICMS.
        /// </summary>
        [XmlElement("vBCFCP")]
        public virtual string vBCFCP { get; set; }

        [XmlElement("pFCP")]
        public virtual string pFCP { get; set; }

        [XmlElement("vFCP")]
        public virtual string vFCP { get; set; }

        [XmlElement("vBCFCPST")]
        public virtual string vBCFCPST { get; set; }

        [XmlElement("pFCPST")]
        public virtual string pFCPST { get; set; }

        [XmlElement("vFCPST")]
        public virtual string vFCPST { get; set; }

        /// <summary>
        /// These three properties have descriptive names, yet the XML carries vBCFCPSTRet,
        /// pFCPSTRet and vFCPSTRet as set by the attributes.
        /// </summary>
        [XmlElement("vBCFCPSTRet")]
        public virtual string ValorBaseCalculoFcpStRetido { get; set; }

        [XmlElement("pFCPSTRet")]
        public virtual string PercentualFcpStRetido { get; set; }

        [XmlElement("vFCPSTRet")]
        public virtual string ValorFcpStRetido { get; set; }

        /// <summary>
        /// The four Efet properties follow the same pattern: a descriptive property name and a
        /// short element name. Each is dropped when null.
        /// </summary>
        [XmlElement("pRedBCEfet")]
        public virtual string PercentualReducaoBaseCalculoEfetivo { get; set; }

        [XmlElement("vBCEfet")]
        public virtual string ValorBaseCalculoEfetivo { get; set; }

        [XmlElement("pICMSEfet")]
        public virtual string AliquotaIcmsEfetivo { get; set; }

        [XmlElement("vICMSEfet")]
        public virtual string ValorIcmsEfetivo { get; set; }

        [XmlElement("vICMSDeson")]
        public virtual string vICMSDeson { get; set; }

        [XmlElement("motDesICMS")]
        public virtual string motDesICMS { get; set; }

        /// <summary>
        /// pFCPDif, vFCPDif and vFCPEfet are declared after motDesICMS, so they are written after
        /// the relief pair rather than beside the other FCP elements.
        /// </summary>
        [XmlElement("pFCPDif")]
        public virtual string pFCPDif { get; set; }

        [XmlElement("vFCPDif")]
        public virtual string vFCPDif { get; set; }

        [XmlElement("vFCPEfet")]
        public virtual string vFCPEfet { get; set; }

        /// <summary>
        /// indDeduzDeson is the final element in this class and is written only when not null.
        /// </summary>
        [XmlElement("indDeduzDeson")]
        public virtual string indDeduzDeson { get; set; }
    }
}
