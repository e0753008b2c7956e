/*
 * Maps the vehicle details of a product to the veicProd element, which Prod carries as an optional
 * single group. Each value is a string, so years, weights, power and codes keep whatever digits
 * and padding the caller gives, and nothing is converted here.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// XmlSerializer writes the elements in the order the properties are declared, from tpOp
    /// through tpRest, so a new or moved property shifts the output. Only nSerie, tpComb,
    /// cCorDENATRAN and lota carry nullable annotations. Any property left null, annotated or not,
    /// is left out of the element rather than written empty.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("veicProd")]
    public class veicProd
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("tpOp")]
        public string tpOp { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("chassi")]
        public string chassi { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cCor")]
        public string cCor { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("xCor")]
        public string xCor { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pot")]
        public string pot { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cilin")]
        public string cilin { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pesoL")]
        public string pesoL { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("pesoB")]
        public string pesoB { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nSerie")]
        public string? nSerie { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("tpComb")]
        public string? tpComb { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("nMotor")]
        public string nMotor { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CMT")]
        public string CMT { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("dist")]
        public string dist { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("anoMod")]
        public string anoMod { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("anoFab")]
        public string anoFab { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("tpPint")]
        public string tpPint { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("tpVeic")]
        public string tpVeic { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("espVeic")]
        public string espVeic { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VIN")]
        public string VIN { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("condVeic")]
        public string condVeic { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cMod")]
        public string cMod { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cCorDENATRAN")]
        public string? cCorDENATRAN { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("lota")]
        public string? lota { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("tpRest")]
        public string tpRest { get; set; }
    }
}
