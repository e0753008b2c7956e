/*
 * Carries the eight text children of an IS element for XmlSerializer. Every value is a string, so
 * a null one is dropped from the output and a set one is written exactly as stored.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("IS")]
    public class IS
    {
        [XmlElement("CSTIS")]
        public string CSTIS { get; set; }

        [XmlElement("cClassTribIS")]
        public string cClassTribIS { get; set; }

        [XmlElement("vBCIS")]
        public string vBCIS { get; set; }

        [XmlElement("pIS")]
        public string pIS { get; set; }

        [XmlElement("pISEspec")]
        public string pISEspec { get; set; }

        [XmlElement("uTrib")]
        public string uTrib { get; set; }

        /// <summary>
        /// The quantity is text too, so its decimal places come from the caller.
        /// </summary>
        [XmlElement("qTrib")]
        public string qTrib { get; set; }

        [XmlElement("vIS")]
        public string vIS { get; set; }
    }
}
