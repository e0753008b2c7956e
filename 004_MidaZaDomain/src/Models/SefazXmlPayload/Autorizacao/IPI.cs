/*
 * Maps an IPI element for XmlSerializer. It holds text codes, a seal count and two optional nested
 * groups, and each nested group is written as a child element when it is set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [XmlType("IPI")]
    public class IPI
    {
        [XmlElement("clEnq")]
        public string clEnq { get; set; }

        [XmlElement("cSelo")]
        public string cSelo { get; set; }

        /// <summary>
        /// Because qSelo is an int, it is always written, as 0 when it was never set.
        /// </summary>
        [XmlElement("qSelo")]
        public int qSelo { get; set; }

        [XmlElement("cEnq")]
        public string cEnq { get; set; }

        [XmlElement("IPITrib")]
        public IPITrib IPITrib { get; set; }

        [XmlElement("IPINT")]
        public IPINT IPINT { get; set; }
    }

}
