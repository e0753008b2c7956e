/*
 * Maps the CFe product entry to a prod element. The properties have descriptive names, while
 * XmlElementAttribute keeps the short element names such as cProd and xProd. Only CFOP is a value
 * type, so it is written even when unset, as 0.
 */
using System.Xml.Serialization;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace XmlFactory.Models.Autorizacao
{
	/// <summary>
	/// Unlike Prod, it carries indRegra and a single obsFiscoDet group of type ObsFiscoDetCfe; a
	/// null group or string leaves its element out.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute("prod")]
	public class ProdCfe
	{
		/// <remarks/>
		[XmlElement("cProd")]
		public string CodigoProduto { get; set; }

		/// <remarks/>
		[XmlElement("cEAN")]
		public string EAN { get; set; }

		/// <remarks/>
		[XmlElement("xProd")]
		public string Produto { get; set; }

		/// <remarks/>
		[XmlElement("NCM")]
		public string NCM { get; set; }

		/// <remarks/>
		[XmlElement("CEST")]
		public string CEST { get; set; }

		/// <remarks/>
		[XmlElement("CFOP")]
		public int CFOP { get; set; }

		/// <remarks/>
		[XmlElement("uCom")]
		public string UnidadeComercial { get; set; }

		/// <remarks/>
		[XmlElement("qCom")]
		public string QuantidadeComercial { get; set; }

		/// <remarks/>
		[XmlElement("vUnCom")]
		public string ValorUnidadeComercial { get; set; }

		/// <remarks/>
		[XmlElement("indRegra")]
		public string IndicadorRegra { get; set; }

		/// <remarks/>
		[XmlElement("vDesc")]
		public string ValorDesconto { get; set; }

		/// <remarks/>
		[XmlElement("vOutro")]
		public string ValorOutro { get; set; }

		/// <remarks />
		[XmlElement("obsFiscoDet")]
		public ObsFiscoDetCfe ObsFiscoDet { get; set; }
	}
}
