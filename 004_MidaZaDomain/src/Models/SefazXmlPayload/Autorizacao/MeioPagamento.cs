/*
 * Shapes one MP element from a code, an amount and two further codes, all strings under C# names
 * that begin with Codigo or Valor. Null values are omitted, so unused codes need no blank
 * placeholders.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("MP")]
    public class MeioPagamento
    {
        [XmlElement("cMP")]
        public string CodigoMP { get; set; }

        [XmlElement("vMP")]
        public string ValorMP { get; set; }

        [XmlElement("cAdmC")]
        public string CodigoAdmC { get; set; }

        [XmlElement("cAut")]
        public string CodigoAut { get; set; }
    }
}
