/*
 * Totals group for a CF-e, also serialized as total, using the SAT-specific ICMS total type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
	//nao retirar xmlns porque a sefaz valida
	[XmlType("total"), Serializable]
	[ExcludeFromCodeCoverage]
	public class TotalCfe
	{
		[XmlElement("ICMSTot")]		public ICMSTotSAT ICMSTot{ get; set; }
		/// <summary>
		/// Reuses the ISSQN type from the NF-e totals but writes it under the ISSQNtot tag.
		/// </summary>
		[XmlElement("ISSQNtot")]		public ISSQN ISSQNtot{ get; set; }
		[XmlElement("DescAcrEntr")]		public DescAcrEntr DescAcrEntr{ get; set; }
		[XmlElement("vCFeLei12741")]		public string ValorCFeLei12741 { get; set; }
	}
}
