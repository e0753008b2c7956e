/*
 * Shapes an impostoDevol element as a percentage string plus an optional child named IPI. The type
 * of that child is IpiImpostoDevol, not the IPI class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("impostoDevol")]
    public class ImpostoDevol
    {
        [XmlElement("pDevol")]
        public string pDevol { get; set; }

        [XmlElement("IPI")]
        public IpiImpostoDevol IPI { get; set; }
    }
}
