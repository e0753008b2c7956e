/*
 * Maps the CFe totals group to a total element for XmlSerializer.
 */
using System.Xml.Serialization;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Models.Autorizacao
{
    /// <summary>
    /// Shares the total type name with the total class but uses ICMSTotSAT and an ISSQNtot element;
    /// a null ValorCFeLei12741 or group is omitted.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("total")]
    public class TotalCfe
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ICMSTot")]
        public ICMSTotSAT ICMSTot { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ISSQNtot")]
        public ISSQN ISSQNtot { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DescAcrEntr")]
        public DescAcrEntr DescAcrEntr { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vCFeLei12741")]
        public string? ValorCFeLei12741 { get; set; }
    }
}
