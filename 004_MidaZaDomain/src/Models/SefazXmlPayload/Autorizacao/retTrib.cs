/*
 * Retained federal tax totals, serialized as retTrib inside total. It covers retained PIS, COFINS
 * and CSLL, the IRRF base and amount, and the social security base and amount, all as strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
	//Grupo retTrib n√£o existe no SAT
	//nao retirar xmlns porque a sefaz valida
	[XmlType("retTrib"), Serializable]
	[ExcludeFromCodeCoverage]
	public class retTrib
	{
		/// <summary>
		/// Values are text, so decimal formatting must already be applied.
		/// </summary>
		[XmlElement("vRetPIS")]		public string vRetPIS { get; set; }
		[XmlElement("vRetCOFINS")]		public string vRetCOFINS { get; set; }
		[XmlElement("vRetCSLL")]		public string vRetCSLL { get; set; }
		[XmlElement("vBCIRRF")]		public string vBCIRRF { get; set; }
		[XmlElement("vIRRF")]		public string vIRRF { get; set; }
		[XmlElement("vBCRetPrev")]		public string vBCRetPrev { get; set; }
		[XmlElement("vRetPrev")]		public string vRetPrev { get; set; }
	}
}
