/*
 * Groups the five PIS sub-elements as separate references. XmlSerializer writes each one that is
 * set, so a caller that fills only PISNT leaves the other four null, and only that child is
 * emitted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("PIS")]
    public class PIS
    {
        [XmlElement("PISAliq")]
        public PISAliq PISAliq { get; set; }

        [XmlElement("PISQtde")]
        public PISQtde PISQtde { get; set; }

        [XmlElement("PISNT")]
        public PISNT PISNT { get; set; }

        [XmlElement("PISSN")]
        public PISSN PISSN { get; set; }

        [XmlElement("PISOutr")]
        public PISOutr PISOutr { get; set; }
    }
}
