/*
 * Renders a CFe XML document as a plain-text receipt whose lines are 64 characters wide.
 * CreateDanfeText loads the XML and reads fields by absolute XPath. It appends sections in a fixed
 * order: issuer, header, items, totals and payments, notes, tax estimate, SAT number, emission
 * time and access key. Each line is shaped by one of the private helpers: CreateContent wraps long
 * text and can push the last word to the right edge, CreateContentInCenter centers short text, and
 * GetSeparator draws a rule of '='. The only shared state is the helper passed to the constructor,
 * which is used to mask the access key.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using System;
using System.Text;
using System.Xml;

namespace DanfeGenerator.Models
{
	public class CfeDanfeText
	{
		/// <summary>
		/// Width of every generated line; wrapping, padding, centering and separators are all
		/// measured against it.
		/// </summary>
		private const int _lineLength = 64;
		private const Char _separator = '=';
		private const Char _whiteSpace = ' ';

		private readonly UtilDanfeGenerator _util;

		/// <summary>
		/// Inserts a break after each 64-character block while start + 66 is below the current
		/// length, so a 100-character text gets one break at index 64 and a 65-character text gets
		/// none.
		/// </summary>
		private string CreateContent(string content, bool whiteSpaceFill = false)
		{
			if (content.Length > _lineLength)
				for (int start = 0;
					 start + _lineLength + 2 < content.Length;
					 content = content.Insert(start, Environment.NewLine))
					start += _lineLength;

			// Pads at the last space so the final word, an amount, ends at column 64; for example,
			// "TOTAL R$ 10,00" has 14 characters, so 50 spaces go in at index 8. This expects the
			// text to contain a space and to be shorter than 64 characters.
			if (whiteSpaceFill)
			{
				var lastWhiteSpaceWhilePosition = content.LastIndexOf(_whiteSpace);
				var positionsToFill = _lineLength - content.Length;

				content = content.Insert(lastWhiteSpaceWhilePosition, new String(_whiteSpace, positionsToFill));
			}

			return content;
		}

		/// <summary>
		/// Short text gets (64 - length) / 2 leading spaces and no trailing ones, because Remove
		/// cuts the 64-space base right after the inserted text; a 20-character text therefore
		/// becomes 22 spaces followed by the text. Text longer than 64 characters is wrapped as in
		/// CreateContent and is not centered.
		/// </summary>
		private string CreateContentInCenter(string content)
		{
			string retorno = new String(_whiteSpace, _lineLength);
			if (content.Length > _lineLength)
			{
				for (int start = 0;
					 start + _lineLength + 2 < content.Length;
					 content = content.Insert(start, Environment.NewLine))
					start += _lineLength;
				retorno = content;
			}
			else
			{
				var emptyContent = _lineLength - content.Length;
				if (emptyContent > 0)
				{
					retorno = retorno.Insert(emptyContent / 2, content).Remove((emptyContent / 2) + content.Length);
				}
				else
					retorno = content;
			}
			return retorno;
		}

		private string GetSeparator() =>
			new String(_separator, _lineLength);

		public CfeDanfeText(UtilDanfeGenerator util)
			=> _util = util;

		/// <summary>
		/// Paths have no namespace prefix, so the root must be an unqualified CFe element. A
		/// required node that is missing makes InnerText fail on null; only the optional nodes are
		/// checked before use.
		/// </summary>
		public string CreateDanfeText(string xml)
		{
			var xDoc = new XmlDocument();
			xDoc.LoadXml(xml);
			var texto = new StringBuilder();

			// bloco emitente
			texto.AppendLine(CreateContentInCenter(xDoc.SelectSingleNode("/CFe/infCFe/emit/xNome").InnerText));
			var compl = string.Empty;
			if (xDoc.SelectSingleNode("/CFe/infCFe/emit/enderEmit/xCpl") != null)
				compl = xDoc.SelectSingleNode("/CFe/infCFe/emit/enderEmit/xCpl").InnerText;
			var endereco = $"{xDoc.SelectSingleNode("/CFe/infCFe/emit/enderEmit/xLgr").InnerText}, {xDoc.SelectSingleNode("/CFe/infCFe/emit/enderEmit/nro").InnerText}{(string.IsNullOrWhiteSpace(compl) ? string.Empty : " - " + compl)} - {xDoc.SelectSingleNode("/CFe/infCFe/emit/enderEmit/xBairro").InnerText} - {xDoc.SelectSingleNode("/CFe/infCFe/emit/enderEmit/xMun").InnerText} - {"CE"}";
			texto.AppendLine(CreateContent(endereco));
			texto.AppendLine();
			var cnpj = xDoc.SelectSingleNode("/CFe/infCFe/emit/CNPJ").InnerText.ToString("CNPJ");
			var im = string.Empty;
			if (xDoc.SelectSingleNode("/CFe/infCFe/emit/IM") != null)
				im = xDoc.SelectSingleNode("/CFe/infCFe/emit/IM").InnerText;
			var cnpjIeIm = $"CNPJ {cnpj} IE {xDoc.SelectSingleNode("/CFe/infCFe/emit/IE").InnerText}{(string.IsNullOrWhiteSpace(im) ? string.Empty : " IM " + im)}";

			texto.AppendLine(CreateContent(cnpjIeIm));
			texto.AppendLine(GetSeparator());
			texto.AppendLine();
			// fim bloco emitente

			//Bloco cabecalho do cupom
			texto.AppendLine(CreateContentInCenter("Extrato No. " + xDoc.SelectSingleNode("/CFe/infCFe/ide/nCFe").InnerText));
			texto.AppendLine(CreateContentInCenter("CUPOM FISCAL ELETRoNICO - SAT"));
			texto.AppendLine(GetSeparator());
			//Fim do bloco

			// Bloco de produto/servico
			texto.AppendLine(CreateContent("# | COD | DESC | QTD | UN | VL UN R$ | (VL TR R$)* | VL ITEM R$",false));
			foreach (XmlNode item in xDoc.SelectNodes("/CFe/infCFe/det"))
			{
				var itemNumber = item.Attributes["nItem"].Value;
				var productCod = item.SelectSingleNode("prod/cProd").InnerText;
				var productDescription = item.SelectSingleNode("prod/xProd").InnerText;
				var productQuantity = item.SelectSingleNode("prod/qCom").InnerText;
				var productMeasure = item.SelectSingleNode("prod/uCom").InnerText;
				var productUnitPrice = item.SelectSingleNode("prod/vUnCom").InnerText;

				// Items without vItem12741 show 0,00 in the bracketed per-item tax column, which
				// the asterisk footnote explains.
				String budget = "0,00";
				if (item.SelectSingleNode("imposto/vItem12741") != null) budget = item.SelectSingleNode("imposto/vItem12741").InnerText;

				var productTotal = item.SelectSingleNode("prod/vItem").InnerText;
				texto.AppendLine(CreateContent($"{itemNumber} {productCod} {productDescription} {productQuantity} {productMeasure} X {productUnitPrice} ({budget}) {productTotal}"));
			}
			// FIm do bloco

			// Bloco totais
			texto.AppendLine();
			var totalBruto = xDoc.SelectSingleNode("/CFe/infCFe/total/ICMSTot/vProd").InnerText;
			var totalCompra = xDoc.SelectSingleNode("/CFe/infCFe/total/vCFe").InnerText;
			texto.AppendLine(CreateContent($"Total bruto de itens {totalBruto}", true));
			texto.AppendLine(CreateContent($"TOTAL R$ {totalCompra}", true));

			string payWay;
			string payAmount;
			foreach (XmlNode payment in xDoc.SelectNodes("/CFe/infCFe/pgto/MP"))
			{
				var code = String.Empty;
				// Codes missing from Consts.MethodsOfPayment print an empty label, which leaves
				// only the right-aligned amount.
				if (!Consts.MethodsOfPayment.TryGetValue(payment.SelectSingleNode("cMP").InnerText, out payWay))
					payWay = code;
				payAmount = payment.SelectSingleNode("vMP").InnerText;
				texto.AppendLine(CreateContent($"{payWay} {payAmount}", true));
			}

			// Campo memo do Fisco
			if (xDoc.SelectSingleNode("/CFe/infCFe/infAdic/obsFisco/xTexto") != null)
				texto.AppendLine($"xCampo : {xDoc.SelectSingleNode("/CFe/infCFe/infAdic/obsFisco/xTexto").InnerText}");
			// fim memo fisco
			//Fim do bloco

			texto.AppendLine(GetSeparator());
			texto.AppendLine();

			//Memo contribuinte
			if (xDoc.SelectSingleNode("/CFe/infCFe/infAdic/infCpl") != null)
			{
				texto.AppendLine("OBSERVACOES DO CONTRIBUINTE");
				texto.AppendLine(CreateContent(xDoc.SelectSingleNode("/CFe/infCFe/infAdic/infCpl").InnerText));
				texto.AppendLine();
			}

			if (xDoc.SelectSingleNode("/CFe/infCFe/total/vCFeLei12741") != null)
			{
				texto.AppendLine(CreateContent($"Valor aproximado dos tributos deste cupom R$ {xDoc.SelectSingleNode("/CFe/infCFe/total/vCFeLei12741").InnerText}"));
				texto.AppendLine("(conforme Lei Fed. 12.741/2012)");
				texto.AppendLine();
			}

			texto.AppendLine("*Valor aproximado dos tributos do item");
			texto.AppendLine(GetSeparator());

			texto.AppendLine(CreateContentInCenter($"SAT No. {xDoc.SelectSingleNode("/CFe/infCFe/ide/nserieSAT").InnerText}"));
			var dEmi = xDoc.SelectSingleNode("/CFe/infCFe/ide/dEmi").InnerText;
			var hEmi = xDoc.SelectSingleNode("/CFe/infCFe/ide/hEmi").InnerText;
			// Reads dEmi as year, month and day digits and prints it as day/month/year. Reads hEmi
			// as six digits and prints it as hh:mm:ss. Both use fixed substring positions, so
			// shorter values throw.
			texto.AppendLine(CreateContentInCenter($"{string.Format("{0}/{1}/{2}", dEmi.Substring(6, 2), dEmi.Substring(4, 2), dEmi.Substring(0, 4))} - {string.Format("{0}:{1}:{2}", hEmi.Substring(0, 2), hEmi.Substring(2, 2), hEmi.Substring(4, 2))}"));
			// The Id attribute, with the text CFe removed, is masked by the helper and then
			// wrapped like any long line.
			texto.AppendLine(CreateContent(_util.GetChaveMasked(xDoc.SelectSingleNode("/CFe/infCFe").Attributes["Id"].Value.Replace("CFe", ""))));

			return texto.ToString();
		}
	}
}
