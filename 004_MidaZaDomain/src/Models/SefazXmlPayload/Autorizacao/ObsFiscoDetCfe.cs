/*
 * Pairs a field name and a text as xCampoDet and xTextoDet in an obsFiscoDet element. It lacks
 * [Serializable], which XmlSerializer does not need.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    [XmlType("obsFiscoDet")]
    public class ObsFiscoDetCfe
    {
        [XmlElement("xCampoDet")]
        public string CampoDet { get; set; }

        [XmlElement("xTextoDet")]
        public string TextoDet { get; set; }
    }
}
