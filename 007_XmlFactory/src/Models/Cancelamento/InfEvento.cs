/*
 * Maps infEvento as string children, an Id attribute and a nested DetEvento.
 */
namespace XmlFactory.Models.Cancelamento
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "infEvento")]
    public class InfEvento
    {
        /// <summary>
        /// Holds the Id exactly as assigned; the prefix is added only when the value is read.
        /// </summary>
        private string _id;

        [XmlAttribute(AttributeName = "Id")]
        public string Id
        {
            // Reading always prepends ID: setting 123 yields ID123, and a null value yields just
            // ID. A value that already starts with ID, such as one deserialized from Id="ID123",
            // reads back as IDID123.
            get => "ID" + _id;
            set => _id = value;
        }

        [XmlElement(ElementName = "cOrgao")]
        public string COrgao { get; set; }

        [XmlElement(ElementName = "tpAmb")]
        public string TpAmb { get; set; }

        [XmlElement(ElementName = "CNPJ")]
        public string CNPJ { get; set; }

        [XmlElement(ElementName = "chNFe")]
        public string ChNFe { get; set; }

        [XmlElement(ElementName = "dhEvento")]
        public string DhEvento { get; set; }

        [XmlElement(ElementName = "tpEvento")]
        public string TpEvento { get; set; }
        [XmlElement(ElementName = "nSeqEvento")]
        public string nSeqEvento { get; set; }

        [XmlElement(ElementName = "verEvento")]
        public string VerEvento { get; set; }

        [XmlElement(ElementName = "detEvento")]
        public DetEvento DetEvento { get; set; }
    }
}
