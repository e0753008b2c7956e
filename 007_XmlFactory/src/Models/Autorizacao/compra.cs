/*
 * Maps the compra element with xNEmp, xPed and xCont strings; null ones produce no element.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("compra")]
    public class compra
    {
        [XmlElement("xNEmp")]
        public string xNEmp { get; set; }

        [XmlElement("xPed")]
        public string xPed { get; set; }

        [XmlElement("xCont")]
        public string xCont { get; set; }
    }
}
