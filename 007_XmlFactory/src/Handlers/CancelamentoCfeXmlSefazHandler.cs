/*
 * Builds an unsigned CFeCanc document for a CFe cancellation and is registered for two StatusNota
 * values. TransformAsync checks that the issuer has the CFe product set in the constructor.
 * XmlCfeCancelamentoElementFactory then produces infCFe and the ide, emit, dest and total
 * children, which are appended in that order. Last, the text is reduced to ASCII characters
 * without accents.
 */
using Microsoft.Extensions.Configuration;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace XmlFactory.Handlers
{
	[StatusNotaStrategyIdAttribute(StatusNota.CancelamentoCfeEnviado)]
	[StatusNotaStrategyIdAttribute(StatusNota.CancelamentoCfeEventoEnviado)]
	public class CancelamentoCfeXmlSefazHandler : ComplexXmlSefazHandlerBase<DadosCfeCancelamento>
	{
		const string CFeCancTag = "CFeCanc";

		public override async Task<XDocument> TransformAsync(DadosCfeCancelamento payload, DataEmissor dataEmissor, Certificado certificado = null)
		{

			var product = dataEmissor.Produtos.FirstOrDefault(o => o.Id.Equals((int)TipoProdutoEmissao));
			if (product == null)
			{
				throw new InvalidOperationException($"Cfe product not associated with the Emissor.");
			}

			// This root has no namespace, unlike the NFe documents built by the other handlers.
			var raiz = new XElement(CFeCancTag);
			var xmlCancelamentoCfeElementFactory = new XmlCfeCancelamentoElementFactory(payload, dataEmissor, Transform);

			var infCFe = xmlCancelamentoCfeElementFactory.GenerateInfCFeTag();

			var ide = xmlCancelamentoCfeElementFactory.GenerateIdeTag();
			infCFe.Add(ide);

			var emit = xmlCancelamentoCfeElementFactory.GenerateEmitTag();
			infCFe.Add(emit);

			var dest = xmlCancelamentoCfeElementFactory.GenerateDestTag();
			infCFe.Add(dest);

			var total = xmlCancelamentoCfeElementFactory.GenerateTotalTag();
			infCFe.Add(total);

			raiz.Add(infCFe);

			var xmlCancelamentoCfe = CleanupXmlContentInvalidChars(raiz);

			// All the work is synchronous, and the finished document is wrapped in a completed
			// task.
			return await Task.FromResult(xmlCancelamentoCfe);
		}

		/// <summary>
		/// Construtor para CancelamentoCfeXmlSefazHandler
		/// </summary>
		public CancelamentoCfeXmlSefazHandler(ICache cache, IXmlSignatureGenerator signedXml, IConfiguration configuration) : 
			base(cache, signedXml, configuration)
        {
			TipoProdutoEmissao = TipoProduto.CFe;
        }
    }
}
