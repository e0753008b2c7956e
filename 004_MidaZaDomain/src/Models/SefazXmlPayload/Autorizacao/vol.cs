/*
 * Volume element of the transport group. It holds quantity, kind, brand, numbering and net and
 * gross weights as strings, plus an optional list of seals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [XmlType("vol"), Serializable]
    [ExcludeFromCodeCoverage]
    public class Vol
    {
        [XmlElement("qVol")]
        public string qVol { get; set; }
        [XmlElement("esp")]
        public string esp { get; set; }
        [XmlElement("marca")]
        public string marca { get; set; }
        [XmlElement("nVol")]
        public string nVol { get; set; }
        [XmlElement("pesoL")]
        public string pesoL { get; set; }
        [XmlElement("pesoB")]
        public string pesoB { get; set; }
        /// <summary>
        /// With XmlElement on a list, each item is written as a repeated lacres element directly
        /// inside vol, with no wrapping element. A null list writes nothing.
        /// </summary>
        [XmlElement("lacres")]
        public List<Lacres> lacres { get; set; }
    }
}
