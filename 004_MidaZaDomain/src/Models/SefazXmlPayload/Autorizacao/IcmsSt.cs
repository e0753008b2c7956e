/*
 * Maps the elements of an ICMSST XML type for XmlSerializer, in declaration order. Several
 * properties have descriptive names while their XmlElement keeps the short element name, and only
 * the attribute decides what the XML carries. Null strings are omitted, and the byte Origem is
 * always written.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [XmlType("ICMSST")]
    [ExcludeFromCodeCoverage]
    public class IcmsSt
    {
        /// <summary>
        /// Origem serializes as lowercase orig. Being a byte, it is written as 0 when unset.
        /// </summary>
        [XmlElement("orig")]
        public byte Origem { get; set; }

        [XmlElement("CST")]
        public string CST { get; set; }

        [XmlElement("vBCSTRet")]
        public string vBCSTRet { get; set; }

        /// <summary>
        /// AliquotaConsumidorFinal reads and writes the pST element. The value is text written as
        /// given.
        /// </summary>
        [XmlElement("pST")]
        public string AliquotaConsumidorFinal { get; set; }

        [XmlElement("vICMSSubstituto")]
        public string ValorIcmsSubstituto { get; set; }

        [XmlElement("vICMSSTRet")]
        public string vICMSSTRet { get; set; }

        [XmlElement("vBCFCPSTRet")]
        public string ValorBaseCalculoFCPSTRetido { get; set; }

        [XmlElement("pFCPSTRet")]
        public string PercentualFCPSTRetido { get; set; }

        [XmlElement("vFCPSTRet")]
        public string ValorFCPSTRetido { get; set; }

        /// <summary>
        /// vBCSTDest and vICMSSTDest follow the retained FCP triple and precede the four Efet
        /// elements in the output.
        /// </summary>
        [XmlElement("vBCSTDest")]
        public string vBCSTDest { get; set; }

        [XmlElement("vICMSSTDest")]
        public string vICMSSTDest { get; set; }

        [XmlElement("pRedBCEfet")]
        public string PercentualReducaoBaseCalculoEfetivo { get; set; }

        [XmlElement("vBCEfet")]
        public string ValorBaseCalculoEfetivo { get; set; }

        [XmlElement("pICMSEfet")]
        public string AliquotaIcmsEfetivo { get; set; }

        [XmlElement("vICMSEfet")]
        public string ValorIcmsEfetivo { get; set; }
    }
}
