/*
 * Reads and writes three strings of a med element, exposing XML names such as vPMC under longer C#
 * names. The price stays text and is written as stored.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("med")]
    public class Med
    {
        [XmlElement("cProdANVISA")]
        public string CodigoProdutoANVISA { get; set; }

        [XmlElement("xMotivoIsencao")]
        public string MotivoIsencao { get; set; }

        [XmlElement("vPMC")]
        public string PrecoMaximoConsumidor { get; set; }
    }
}
