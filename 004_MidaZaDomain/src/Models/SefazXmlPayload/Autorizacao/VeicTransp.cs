/*
 * Transport vehicle element veicTransp with plate, UF and RNTC strings. It has the same fields as
 * Reboque under a different tag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    //nao retirar xmlns porque a sefaz valida
    [XmlType("veicTransp"), Serializable]
    [ExcludeFromCodeCoverage]
    public class VeicTransp
    {
        [XmlElement("placa")]
        public string placa { get; set; }
        [XmlElement("UF")]
        public string UF { get; set; }
        [XmlElement("RNTC")]
        public string RNTC { get; set; }
    }
}
