using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using MidaZa.Domain.Models.Response.SefazResultNfe;

namespace MidaZa.Domain.Models.SefazXmlPayload.Autorizacao
{
	//nao retirar xmlns porque a sefaz valida
	[XmlType("prod"), Serializable]
	[ExcludeFromCodeCoverage]
	public class Prod
	{
		/// <summary>
		/// Values are strings so the text written to the XML is exactly what the caller set; an
		/// unset (null) string member is left out of the serialized element.
		/// </summary>
		[XmlElement("cProd")]		public string cProd { get; set; }
		[XmlElement("cEAN")]		public string cEAN { get; set; }
		[XmlElement("cBarra")]		public string cBarra { get; set; }
		[XmlElement("xProd")]		public string xProd { get; set; }
		[XmlElement("NCM")]		public string NCM { get; set; }
		/// <summary>
		/// Each array entry is written as its own NVE element; a null array writes none.
		/// </summary>
		[XmlElement("NVE")]		public string[] NVE { get; set; }
		[XmlElement("CEST")]		public string CEST { get; set; }
		
        /// <summary>
        /// 1 - Total
		/// 2 - Parcial
		/// 9 – N&atilde;o se aplica (servi&ccedil;o)
        /// </summary>
		[XmlElement("indEscala")]		public string indEscala { get; set; }

        /// <summary>
        ///  Obriga&ccedil;&atilde;o informar, conforme a legisla&ccedil;&atilde;o, para os produtos em escala
        ///  relevante.
        /// </summary>
        [XmlElement("CNPJFab")]		public string CNPJFab { get; set; }

        /// <summary>
        /// CÛdigo de BenefÌcio Fiscal na UF aplicado ao item
        /// </summary>
        [XmlElement("cBenef")]		public string cBenef { get; set; }

        /// <summary>
        ///  Grupo CrÈdito Presumido
		///  Pode haver at&eacute; 8
		///  ocorr&ecirc;ncias deste grupo
        /// </summary>
        [XmlElement("gCred")]		public List<GCred> gCred { get; set; }
		[XmlElement("EXTIPI")]		public string EXTIPI { get; set; }
		/// <summary>
		/// Being an int, CFOP is always written, so an unset value goes out as 0.
		/// </summary>
		[XmlElement("CFOP")]		public int CFOP { get; set; }

        /// <summary>
        /// Exemplos: KG, PÇ, UNID, LAT, CX, FD, BOMB, BLLS
        /// </summary>
		[XmlElement("uCom")]		public string uCom { get; set; }
		/// <summary>
		/// Quantities and amounts are kept as strings, so their number formatting is left to
		/// whoever fills them.
		/// </summary>
		[XmlElement("qCom")]		public string qCom { get; set; }
		[XmlElement("vUnCom")]		public string vUnCom { get; set; }
		[XmlElement("vProd")]		public string vProd { get; set; }
		[XmlElement("cEANTrib")]		public string cEANTrib { get; set; }
		[XmlElement("cBarraTrib")]		public string cBarraTrib { get; set; }
		[XmlElement("uTrib")]		public string uTrib { get; set; }
		[XmlElement("qTrib")]		public string qTrib { get; set; }
		[XmlElement("vUnTrib")]		public string vUnTrib { get; set; }
		[XmlElement("vFrete")]		public string vFrete { get; set; }
		[XmlElement("vSeg")]		public string vSeg { get; set; }
		[XmlElement("vDesc")]		public string vDesc { get; set; }
		[XmlElement("vOutro")]		public string vOutro { get; set; }

        /// <summary>
        /// 0 – o valor do item (vProd) N√O comp√µe o valor total da NF-e (vProd).
		/// 1 – o valor do item (vProd) comp√µe o valor total da NF-e (vProd)
        /// </summary>
		[XmlElement("indTot")]		public byte indTot { get; set; }

		/// <summary>
		/// Unlike indTot, this indicator is a string and is left out of the XML when null.
		/// </summary>
		[XmlElement("indBemMovelUsado")]		public string indBemMovelUsado { get; set; }

        /// <summary>
        /// Declara&ccedil;&atilde;o de Importa&ccedil;&atilde;o.
		///
		/// O grupo de informa&ccedil;&otilde;es da Declara&ccedil;&atilde;o de Importa&ccedil;&atilde;o pode ser utilizado para dados de
		/// Declara&ccedil;&atilde;o de Exporta&ccedil;&atilde;o, conforme nota t√©cnica 2012/003. Por√©m nesta situa√ß√£o as TAGs
		/// nDI, dDI, xLocDesemb, UFDesemb e dDesemb devem ser informadas conforme a proposta da nota t√©cnica
		/// 2012/003.
        /// </summary>
        [XmlElement("DI")]		public List<DI> DI { get; set; }
		[XmlElement("detExport")]		public List<detExport> detExport { get; set; }

        /// <summary>
        /// prencher com {000} para informar que a DI È simplificada
        /// </summary>
		[XmlElement("xPed")]		public string xPed { get; set; }
		[XmlElement("nItemPed")]		public string nItemPed { get; set; }

        /// <summary>
        /// The property name differs from the element name; the XML uses "rastro", repeated once
        /// per list entry.
        /// </summary>
        [XmlElement("rastro")]
        public List<Rastro> RastroList { get; set; }

        [XmlElement("veicProd")]
        public veicProd veicProd { get; set; }

        [XmlElement("comb")]
        public Comb comb { get; set; }
        /// <summary>
        /// A null med, comb or veicProd writes no group at all, so an item carries only the groups
        /// that were set.
        /// </summary>
        [XmlElement("med")]        public Med med { get; set; }
    /// <summary>
    /// Each entry becomes its own arma element with no wrapper element around them.
    /// </summary>
    [XmlElement("arma")]
    public List<arma> arma { get; set; }

        /// <summary>
        /// 7.1.3.55 nRECOPI & Informar o n√∫mero do RECOPI para opera√ß√µes com
        /// produtos sujeitos a controle do Exercito. Deve ser validado pelo contribuinte antes da
        /// emiss√£o da nota, no site: http://www.dfi.eb.mil.br/recopi-sisgcorfi-scodes.html, obtido
        /// pelo pelo industrial, comerciante varejista, exportador ou importador de produtos
        /// fiscalizados pelo ex√©rcito brasileiro. Nas vendas a empresas que tenham o
        /// c√≥digo de seguran√ßa eletr√¥nico tamb√©m √© importante a ser informado na nota
        /// fiscal.
        /// </summary>
        [XmlElement("nRECOPI")]
        public string nRECOPI { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to read this type back.
        /// </summary>
        public Prod() { }
    }
}
