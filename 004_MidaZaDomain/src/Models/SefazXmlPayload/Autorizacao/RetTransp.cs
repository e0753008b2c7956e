/*
 * ICMS retention group for transport, serialized as retTransp. It holds service value, base, rate,
 * retained amount, CFOP and municipality code, all as strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
	//nao retirar xmlns porque a sefaz valida
	[XmlType("retTransp"), Serializable]
	[ExcludeFromCodeCoverage]
	public class RetTransp
	{
		[XmlElement("vServ")]		public string vServ { get; set; }
		[XmlElement("vBCRet")]		public string vBCRet { get; set; }
		[XmlElement("pICMSRet")]		public string pICMSRet { get; set; }
		[XmlElement("vICMSRet")]		public string vICMSRet { get; set; }
		/// <summary>
		/// Unlike the int CFOP in Prod, this one is text and is written exactly as assigned.
		/// </summary>
		[XmlElement("CFOP")]		public string CFOP { get; set; }
		[XmlElement("cMunFG")]		public string cMunFG { get; set; }
	}
}
