/*
 * Carrier details inside transp, serialized as transporta. CNPJ and CPF are separate elements, so
 * either identifier can be filled and the unset one is omitted. Every field is a plain string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
	//nao retirar xmlns porque a sefaz valida
	[XmlType("transporta"), Serializable]
	[ExcludeFromCodeCoverage]
	public class Transporta
	{
		[XmlElement("CNPJ")]		public string CNPJ { get; set; }
		[XmlElement("CPF")]		public string CPF { get; set; }
		[XmlElement("xNome")]		public string xNome { get; set; }
		[XmlElement("IE")]		public string IE { get; set; }
		[XmlElement("xEnder")]		public string xEnder { get; set; }
		[XmlElement("xMun")]		public string xMun { get; set; }
		[XmlElement("UF")]		public string UF { get; set; }
	}
}
