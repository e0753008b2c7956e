/*
 * Exposes three strings of an ide-typed element under C# names that differ from the XML names.
 * Class ide uses the same XML type name, so one XmlSerializer cannot map both types.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("ide")]
    public class IdeCfe
    {
        
        [XmlElement("CNPJ")]
        public string Cnpj { get; set; }
        
        [XmlElement("signAC")]
        public string SignAC { get; set; }

        [XmlElement("numeroCaixa")]
        public string NumeroCaixa { get; set; }

    }
}
