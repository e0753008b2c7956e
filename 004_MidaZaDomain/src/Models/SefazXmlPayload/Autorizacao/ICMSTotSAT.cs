/*
 * Holds the nine totals of an ICMSTot element as raw strings for XmlSerializer. The serializer
 * writes each non-null value exactly as stored and skips any that is null, so number formatting is
 * left to whoever fills the object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ICMSTot")]
    public class ICMSTotSAT
    {
        /// <summary>
        /// Nothing is parsed here; "10.50" and "10,5" both round-trip unchanged.
        /// </summary>
        [XmlElement("vICMS")]
        public string vICMS { get; set; }

        [XmlElement("vProd")]
        public string vProd { get; set; }

        [XmlElement("vDesc")]
        public string vDesc { get; set; }

        [XmlElement("vPIS")]
        public string vPIS { get; set; }

        [XmlElement("vCOFINS")]
        public string vCOFINS { get; set; }

        [XmlElement("vPISST")]
        public string vPISST { get; set; }

        [XmlElement("vCOFINSST")]
        public string vCOFINSST { get; set; }

        [XmlElement("vOutro")]
        public string vOutro { get; set; }

        [XmlElement("vCFe")]
        public string vCFe { get; set; }
    }
}
