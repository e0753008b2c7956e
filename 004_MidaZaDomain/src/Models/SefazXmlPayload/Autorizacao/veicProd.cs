/*
 * Vehicle details for a product item, serialized as veicProd inside prod. Each property carries
 * the name of its XML tag. Prod holds a single instance, so one item carries at most one vehicle
 * group. Every field is a string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [XmlType("veicProd"), Serializable]
    [ExcludeFromCodeCoverage]
    public class veicProd
    {
        /// <summary>
        /// Nothing here converts or validates values: numeric-looking elements such as weights,
        /// years or codes go out exactly as assigned, so padding and decimal format must be applied
        /// beforehand.
        /// </summary>
        [XmlElement("tpOp")]
        public string tpOp { get; set; }
        [XmlElement("chassi")]
        public string chassi { get; set; }
        [XmlElement("cCor")]
        public string cCor { get; set; }
        [XmlElement("xCor")]
        public string xCor { get; set; }
        [XmlElement("pot")]
        public string pot { get; set; }
        [XmlElement("cilin")]
        public string cilin { get; set; }
        [XmlElement("pesoL")]
        public string pesoL { get; set; }
        [XmlElement("pesoB")]
        public string pesoB { get; set; }
        [XmlElement("nSerie")]
        public string nSerie { get; set; }
        [XmlElement("tpComb")]
        public string tpComb { get; set; }
        [XmlElement("nMotor")]
        public string nMotor { get; set; }
        [XmlElement("CMT")]
        public string CMT { get; set; }
        [XmlElement("dist")]
        public string dist { get; set; }
        /// <summary>
        /// Model year and manufacture year are two independent strings, and no rule here ties one
        /// to the other.
        /// </summary>
        [XmlElement("anoMod")]
        public string anoMod { get; set; }
        [XmlElement("anoFab")]
        public string anoFab { get; set; }
        [XmlElement("tpPint")]
        public string tpPint { get; set; }
        [XmlElement("tpVeic")]
        public string tpVeic { get; set; }
        [XmlElement("espVeic")]
        public string espVeic { get; set; }
        /// <summary>
        /// Each element is omitted by XmlSerializer when its property is null, so unset fields do
        /// not appear as empty tags.
        /// </summary>
        [XmlElement("VIN")]
        public string VIN { get; set; }
        [XmlElement("condVeic")]
        public string condVeic { get; set; }
        [XmlElement("cMod")]
        public string cMod { get; set; }
        [XmlElement("cCorDENATRAN")]
        public string cCorDENATRAN { get; set; }
        [XmlElement("lota")]
        public string lota { get; set; }
        [XmlElement("tpRest")]
        public string tpRest { get; set; }
    }
}
