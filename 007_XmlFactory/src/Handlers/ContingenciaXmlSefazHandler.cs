/*
 * Turns an NF-e or NFC-e XML that was issued in contingency into a SEFAZ request that is ready to
 * sign and send. TransformAsync parses the payload and asks ConfigurationXml which technical notes
 * apply to the issuer's UF. It then strips IBSCBS content when NT2025_002 is off, adds infRespTec
 * if it is missing, and keeps or drops infNFeSupl depending on the QR code version. After that,
 * _qrCodeBuilder regenerates the QR code. The order matters because the QR step and the builder
 * read ConfigurationXml flags that CheckUsingNTAsync sets first. SignAsync signs infNFe, and
 * GenerateLote wraps a note in an enviNFe batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Interfaces.SefazXml;
using System.Xml.Linq;
using Microsoft.Extensions.Configuration;

namespace XmlFactory.Handlers
{
	[StatusNotaStrategyId(StatusNota.EmissaoContingencia)]
	public class ContingenciaXmlSefazHandler : ComplexXmlSefazHandlerBase<DadosXml>
	{
		private readonly XmlSefazElementFactory _xmlSefazElementFactory;

		public ContingenciaXmlSefazHandler(ICache cache, IXmlSignatureGenerator xmlSignatureGenerator, IConfiguration configuration) 
			: base(cache, xmlSignatureGenerator, configuration)
		{
			_xmlSefazElementFactory = new XmlSefazElementFactory(Transform);
		}

		/// <summary>
		/// Returns the second "|"-separated field. For example, "abc|2|x" gives "2", while "abc"
		/// splits into one item and falls back to "100".
		/// </summary>
		private static string GetQrCodeVersionFromString(string qrCodeValue)
		{
			var qrCodeSplited = qrCodeValue.Split("|");

			if (qrCodeSplited.IsNullOrEmpty() || qrCodeSplited.Length <= 1)
			{
				return "100";
			}

			return qrCodeSplited[1];
		}

		private async Task AssignResponsavelTecnicoInformationAsync(XElement xmlDocument, DataEmissor dataEmissor)
		{
			var responsavelTecnicoValue = xmlDocument.GetFirstElementByName("infRespTec")?.Value;
			// A non-empty infRespTec is left as it is, and an empty one counts as absent.
			var hasResponsavelTecnicoElement = !string.IsNullOrEmpty(responsavelTecnicoValue);

			if (hasResponsavelTecnicoElement)
			{
				return; // Not need to add again
			}

			// The cast throws InvalidOperationException if IdSolucao is null.
			var solucao = await Cache.GetSolucaoAsync((int)dataEmissor.Pessoa.IdSolucao!);
			var chNFe = xmlDocument.GetChaveNotaFromIdAttribute();
			var siglaUF = dataEmissor.Pessoa.Endereco.UF;
			var responsavelTecnicoInformation = _xmlSefazElementFactory.GenerateInfRespTec(solucao, chNFe, siglaUF);

			// The factory may return null, and then nothing is added.
			if (responsavelTecnicoInformation == null)
			{
				return;
			}

			var xElementCleanupped = CleanupXmlContentInvalidChars(responsavelTecnicoInformation);

			// The namespace is removed from the generated root before it is appended as the last
			// child of infNFe.
			xElementCleanupped.Root.RemoveNamespace();
			xmlDocument.GetFirstElementByName("infNFe").AddNotNull(xElementCleanupped.Root);
		}

		private void ConfigureQrCodeRecaulculation(XElement xml)
		{
			var qrCode = xml.GetFirstElementByName("qrCode")?.Value;

			if (string.IsNullOrEmpty(qrCode))
			{
				return;
			}

			var qrCodeVersion = GetQrCodeVersionFromString(qrCode);

			// QR codes of version "3" are kept untouched.
			if ("3".Equals(qrCodeVersion))
			{
				return;
			}

			var headerNFSupl = xml.GetFirstElementByName("infNFeSupl");

			headerNFSupl.Remove();
			// For other versions, infNFeSupl is dropped and NT2025_001 is switched off, so
			// GenerateQrCodeAsync later sees the flag as false.
			ConfigurationXml.UtilizaNT2025_001 = false;
		}

		private void RemoveTagsNotAllowedOnNT2025002(XElement xmlFromPayload)
		{
			// Under NT2025_002, IBSCBS groups are allowed and stay.
			if(ConfigurationXml.UtilizaNT2025_002)
			{
				return;
			}

			// Matches by local name at any depth and in any namespace. ToList snapshots the
			// matches so removal does not disturb the enumeration.
			var IBSCBS = xmlFromPayload.Descendants().Where(x => x.Name.LocalName == "IBSCBS").ToList();

			if (IBSCBS.Count == 0)
			{
				return; // no tag to remove
			}

			IBSCBS.ForEach(x => x.Remove());

			// Try remove headerNFSupl
			var headerNFSupl = xmlFromPayload.GetFirstElementByName("infNFeSupl");

			// infNFeSupl is removed only when IBSCBS was found, and it may be absent.
			headerNFSupl?.Remove();
		}

		public override XDocument GenerateLote(XDocument xml, long loteId, bool isAsync)
		{
			try
			{
				RemoveLoteTagIfExists(ref xml);

				// With no versao attribute this throws, and the catch below rewraps the error.
				string versao = xml.GetFirstAttributeByName("versao").Value;

				//id - Identificador de controle de envio do Lote de NFC-e pelo Web Service. Número seqüencial único para identificar o Lote. A ocorrência de 2 Lotes com o mesmo número indica erro no sistema do contribuinte, pois fere a unicidade do número.
				//O número de Lote deve ser crescente, mas nao necessariamente sequencial pois nao é uma numeraçao de notas. Estou tratando tudo como Int64.
				XElement idLote = new XElement(CommonConsts.NameSpaceSchemaNFCe + "enviNFe",
											   new XAttribute("versao", versao),
											   new XElement(CommonConsts.NameSpaceSchemaNFCe + "idLote", loteId.ToString("D15")));

				// When isAsync is false, indSinc "1" asks SEFAZ for synchronous processing.
				var indSinc = isAsync ? "0" : "1";

				idLote.Add(new XElement(CommonConsts.NameSpaceSchemaNFCe + "indSinc", indSinc));

				// Reparsing the text builds a separate tree, which leaves the caller's document
				// unchanged.
				XElement nfeLote = XElement.Parse(xml.ToString());

				idLote.Add(nfeLote);

				return new XDocument(idLote);
			}
			catch (Exception ex)
			{
				// Any failure surfaces as InvalidCastException, with the original exception as the
				// inner one.
				throw new InvalidCastException("Unexpected error to transform XML SEFAZ. Invalid data.", ex);
			}
		}

		public override async Task<XDocument> SignAsync(XDocument nota, Certificado certificado, DataEmissor dataEmissor = null)
		{
			// The await sits inside the using scope, so the certificate is disposed only after
			// signing finishes.
			using var certif = TransformX509Certificate(certificado);

			return await base.SignAsync(nota, "infNFe", certif);
		}

		public override async Task<XDocument> TransformAsync(DadosXml payload, DataEmissor dataEmissor, Certificado certificado = null)
		{
			var xmlFromPayload = XElement.Parse(payload.Xml);

			await ConfigurationXml.CheckUsingNTAsync(dataEmissor.Pessoa.Endereco.UF);

			RemoveTagsNotAllowedOnNT2025002(xmlFromPayload);

			// The payload root is either NFe itself or an element that contains it.
			XElement xml = xmlFromPayload.Name.LocalName == "NFe" ? xmlFromPayload : xmlFromPayload.GetFirstElementByName("NFe");

			await AssignResponsavelTecnicoInformationAsync(xml, dataEmissor);
			ConfigureQrCodeRecaulculation(xml);

			// This runs last, so the QR code reflects the added infRespTec and the adjusted flags.
			await _qrCodeBuilder.GenerateQrCodeAsync(xml, dataEmissor, certificado, ConfigurationXml);

			// When NFe came from inside a wrapper, the XDocument receives a copy of it without the
			// wrapper.
			var raiz = new XDocument(xml);

			return raiz;
		}
	}
}
