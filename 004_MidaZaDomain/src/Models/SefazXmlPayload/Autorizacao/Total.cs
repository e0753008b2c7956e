/*
 * Totals group of the note, serialized as total. It gathers ICMS, ISSQN, retained-tax, IS, IBS/CBS
 * and discount/surcharge subtotals, each as its own nested element type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
	//nao retirar xmlns porque a sefaz valida
	[XmlType("total"), Serializable]
	[ExcludeFromCodeCoverage]
	public class total
	{
		[XmlElement("ICMSTot")]		public ICMSTot ICMSTot { get; set; }

        /// <summary>
        /// Null members are left out by XmlSerializer, so only the groups that were set appear in
        /// the output.
        /// </summary>
        [XmlElement("ISSQN")]		public ISSQN ISSQN { get; set; }
		[XmlElement("retTrib")]		public retTrib retTrib { get; set; }
        [XmlElement("ISTot")]       public ISTot ISTot { get; set; }
        [XmlElement("IBSCBSTot")]     public IBSCBSTot IBSCBSTot { get; set; }
		[XmlElement("DescAcrEntr")]		public DescAcrEntr DescAcrEntr { get; set; }
	}
}
