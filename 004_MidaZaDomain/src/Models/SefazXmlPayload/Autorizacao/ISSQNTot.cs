/*
 * Holds the twelve values of an ISSQNtot element as strings for XmlSerializer, which omits each
 * null one. The XmlType name is spelled ISSQNtot, unlike the class name. The class carries no
 * [Serializable], which XmlSerializer does not require.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    [XmlType("ISSQNtot")]
    public class ISSQNTot
    {
        [XmlElement("vServ")]
        public string vServ { get; set; }

        [XmlElement("vBC")]
        public string vBC { get; set; }

        [XmlElement("vISS")]
        public string vISS { get; set; }

        [XmlElement("vPIS")]
        public string vPIS { get; set; }

        [XmlElement("vCOFINS")]
        public string vCOFINS { get; set; }

        /// <summary>
        /// dCompet is a string, so its date format is whatever the caller stores.
        /// </summary>
        [XmlElement("dCompet")]
        public string dCompet { get; set; }

        [XmlElement("vDeducao")]
        public string vDeducao { get; set; }

        [XmlElement("vOutro")]
        public string vOutro { get; set; }

        [XmlElement("vDescIncond")]
        public string vDescIncond { get; set; }

        [XmlElement("vDescCond")]
        public string vDescCond { get; set; }

        [XmlElement("vISSRet")]
        public string vISSRet { get; set; }

        [XmlElement("cRegTrib")]
        public string cRegTrib { get; set; }
    }
}
