/*
 * Maps infInut for XmlSerializer. It holds an Id attribute derived from a stored key, string
 * children for the nNFIni to nNFFin range and xJust, and defaults for Mod and XServ set in the
 * constructor.
 */
using System.Xml.Serialization;

namespace XmlFactory.Models.Inutilizacao
{
    [XmlRoot(ElementName = "infInut")]
    public class InfInut
    {
        /// <summary>
        /// Stores the key without a prefix. Chave's getter prepends ID, so setting key K writes
        /// Id="IDK", and a null key writes Id="ID".
        /// </summary>
        private string _chave;

        [XmlAttribute(AttributeName = "Id")]
        public string Chave
        {
            get => "ID" + _chave;
            set => _chave = value;
        }

        [XmlElement(ElementName = "tpAmb")]
        public string TpAmb { get; set; }

        [XmlElement(ElementName = "xServ")]
        public string XServ { get; set; }

        [XmlElement(ElementName = "cUF")]
        public string CUf { get; set; }

        [XmlElement(ElementName = "ano")]
        public string Ano { get; set; }

        [XmlElement(ElementName = "CNPJ")]
        public string Cnpj { get; set; }

        [XmlElement(ElementName = "mod")]
        public string Mod { get; set; }

        [XmlElement(ElementName = "serie")]
        public string Serie { get; set; }

        [XmlElement(ElementName = "nNFIni")]
        public string NNfIni { get; set; }

        [XmlElement(ElementName = "nNFFin")]
        public string NNfFin { get; set; }

        [XmlElement(ElementName = "xJust")]
        public string XJust { get; set; }

        /// <summary>
        /// XmlSerializer runs this constructor before filling members, so Mod stays 65 and XServ
        /// stays INUTILIZAR unless the input XML or the caller sets other values.
        /// </summary>
        public InfInut()
        {
            Mod = "65";
            XServ = "INUTILIZAR";
        }
    }
}
