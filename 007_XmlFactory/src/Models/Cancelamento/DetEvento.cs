/*
 * Describes the detEvento payload of an event as string children plus a versao attribute.
 */
namespace XmlFactory.Models.Cancelamento
{
    using System.Xml.Serialization;

    /// <summary>
    /// With neither XmlRoot nor XmlType, the element name comes from the member that holds it;
    /// InfEvento writes it as detEvento.
    /// </summary>
    public class DetEvento
    {
        [XmlElement(ElementName = "descEvento")]
        public string DescEvento { get; set; }

        [XmlElement(ElementName = "cOrgaoAutor")]
        public string COrgaoAutor { get; set; }

        [XmlElement(ElementName = "tpAutor")]
        public string TpAutor { get; set; }

        [XmlElement(ElementName = "verAplic")]
        public string VerAplic { get; set; }

        [XmlElement(ElementName = "nProt")]
        public string NProt { get; set; }

        [XmlElement(ElementName = "xJust")]
        public string XJust { get; set; }

        [XmlElement(ElementName = "chNFeRef")]
        public string ChNFeRef { get; set; }

        /// <summary>
        /// Versao is written as an attribute on the detEvento element, not as a child element.
        /// </summary>
        [XmlAttribute(AttributeName = "versao")]
        public string Versao { get; set; }
    }
}
