/*
 * Maps one autXML element that carries a CNPJ child or a CPF child; whichever property is null is
 * omitted.
 */
using System;
using System.Xml.Serialization;

namespace XmlFactory.Models.Autorizacao
{
    [Serializable]
    [XmlType("autXML")]
    public class AutoricadasXml
    {
        [XmlElement("CNPJ")] public string Cnpj { get; set; }

        [XmlElement("CPF")] public string Cpf { get; set; }
    }
}
