/*
 * Builds the CFe document for the two CFe strategy statuses. An XmlCfeElementFactory over the
 * payload and emitter produces each group, and the groups are appended to infCFe in a fixed order:
 * ide, emit, dest, entrega, each det, total, payment and infAdic. infCFe then goes under the CFe
 * root. The emitter must hold the product that the constructor sets in TipoProdutoEmissao. The
 * assembled root passes through CleanupXmlContentInvalidChars to give the result.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace XmlFactory.Handlers
{
    /// <summary>
    /// Manipular o Xml para SEFAZ 
    /// </summary>
    [StatusNotaStrategyId(StatusNota.ENVIAR_AUTORIZADO_CFE)]
    [StatusNotaStrategyId(StatusNota.ENVIAR_CANCELAR_CFE)]
	public class AutorizacaoCfeXmlSefazHandler : ComplexXmlSefazHandlerBase<DadosCfe>
	{
		private const string CFeTag = "CFe";

		public override async Task<XDocument> TransformAsync(DadosCfe payload, DataEmissor dataEmissor, Certificado? certificado = null)
		{
            // Matches on the numeric value of TipoProdutoEmissao, so an emitter with no CFe entry
            // in Produtos stops the method with an exception before any XML is built.
            var produto = dataEmissor.Produtos.FirstOrDefault(o => o.Id == (int)TipoProdutoEmissao);
            if (produto is null)
                throw new InvalidOperationException("Cfe product not associated with the Emissor.");

            XElement raiz = new XElement(CFeTag);

            var factory = new XmlCfeElementFactory(payload, dataEmissor, this.Transform);

            // Cria os Grupos
            var infCFe = factory.GenerateInfCFeTag();

			var ide = factory.GenerateIdeTag();
			infCFe.Add(ide);

			var emit = factory.GenerateEmitTag();
            infCFe.Add(emit);

			var dest = factory.GenerateDestTag();
            infCFe.Add(dest);

			var entrega = factory.GenerateEntregaTag();
			infCFe.AddNotNull(entrega);

			var dets = factory.GenerateDetTag();
            // Each det child still has dets as its parent, so XContainer.Add puts a copy of it
            // into infCFe rather than moving it.
            foreach (XElement det in dets.Elements())
			{
				infCFe.AddNotNull(det);
			}

			// Runs after the det loop and receives the dets container and the same emit object
			// already placed inside infCFe.
			XmlSefazElementFactoryBase.RemoveTagToISSQN(dets, emit);

			var total = factory.GenerateTotalTag();
            infCFe.Add(total);

			var cobr = factory.GenerateMeioPagamentoTag();
			infCFe.Add(cobr);

			var infAdic = factory.GenerateInfAdicTag();
			infCFe.AddNotNull(infAdic);

            raiz.Add(infCFe);

            var xmlAutorizacaoCfe = CleanupXmlContentInvalidChars(raiz);

			return await Task.FromResult(xmlAutorizacaoCfe);
		}

		public AutorizacaoCfeXmlSefazHandler(ICache cache, IXmlSignatureGenerator xmlSignatureGenerator, IConfiguration configuration) : base(cache, xmlSignatureGenerator, configuration)
		{
			TipoProdutoEmissao = TipoProduto.CFe;
		}
	}
}
