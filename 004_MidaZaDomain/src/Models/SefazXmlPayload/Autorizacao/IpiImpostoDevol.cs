/*
 * Wraps one string, vIPIDevol, under the XML type name IPI, which the IPI class also uses, so one
 * serializer cannot map both.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("IPI")]
    public class IpiImpostoDevol
    {
        [XmlElement("vIPIDevol")]
        public string vIPIDevol { get; set; }
    }
}
