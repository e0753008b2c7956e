/*
 * XML shape of a product element for a CF-e, serialized under the prod tag. Readable property
 * names map onto the short SEFAZ element names through XmlElement. Quantities and values are
 * strings, so their formatting must be done before assignment. CFOP is the only numeric field.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using MidaZa.Domain.Models.Response.SefazResultNfe;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
	//nao retirar xmlns porque a sefaz valida
	[XmlType("prod")]
	[ExcludeFromCodeCoverage]
	public class ProdCfe
	{
		[XmlElement("cProd")]
		public string CodigoProduto { get; set; }
		[XmlElement("cEAN")]
		public string EAN {get; set; }
		[XmlElement("xProd")]
		public string Produto { get; set; }
		[XmlElement("NCM")]
		public string NCM { get; set; }
		[XmlElement("CEST")]
		public string CEST {get; set; }
		[XmlElement("CFOP")]
		public int CFOP {get; set; }
		[XmlElement("uCom")]
		public string UnidadeComercial { get; set; }
		[XmlElement("qCom")]
		public string QuantidadeComercial { get; set; }
		[XmlElement("vUnCom")]
		public string ValorUnidadeComercial { get; set; }
		[XmlElement("indRegra")]
		public string IndicadorRegra { get; set; }
		[XmlElement("vDesc")]
		public string ValorDesconto { get; set; }
		[XmlElement("vOutro")]
		public string ValorOutro { get; set; }
        /// <summary>
        /// Nested fiscal observation; when null, XmlSerializer omits the element.
        /// </summary>
        [XmlElement("obsFiscoDet")]
        public ObsFiscoDetCfe ObsFiscoDet { get; set; }
    }
}
