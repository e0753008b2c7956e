/*
 * Maps a totals group to a total element for XmlSerializer; TotalCfe uses the same type name with
 * a different set of groups.
 */
using System.Xml.Serialization;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Holds six single groups in output order: ICMSTot, ISSQN, retTrib, ISTot, IBSCBSTot and
    /// DescAcrEntr. A group left null produces no element, so optional groups are simply not set.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("total")]
    public class total
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ICMSTot")]
        public ICMSTot ICMSTot { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ISSQN")]
        public ISSQN ISSQN { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("retTrib")]
        public retTrib retTrib { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ISTot")]
        public ISTot ISTot { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IBSCBSTot")]
        public IBSCBSTot IBSCBSTot { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DescAcrEntr")]
        public DescAcrEntr DescAcrEntr { get; set; }
    }
}
