/*
 * Builds the cancellation event for NFe and NFCe, wraps it in an envEvento lot, and signs
 * infEvento. TransformAsync fills InfEvento and DetEvento from the payload and serializes them
 * under an evento root. The schema version is always "1.00". Event type 110112 adds the fields for
 * the referenced key.
 */
using Microsoft.Extensions.Configuration;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using XmlFactory.Models.Cancelamento;

namespace XmlFactory.Handlers
{
	/// <summary>
	/// Handler que cuida da geração do XMLs de cancelamento para
	/// NFE, NFCE
	/// </summary>
	[StatusNotaStrategyIdAttribute(StatusNota.CancelamentoAguardandoEnvio)]
	public class CancelamentoXmlSefazHandler : ComplexXmlSefazHandlerBase<DadosCancelamento>
	{
		/// <summary>
		/// This is used by GetKeyNF to produce the Id of infEvento.
		/// </summary>
		private readonly IKeyGenerator<DadosCancelamento> _keyGenerator;

		protected override Task<string> GetDefaultSchemaVersionAsync(string versao, DataEmissor emissor)
		{
			// The payload version and the issuer are ignored here.
			var cancelamentoSchemaVersion = "1.00";
			return Task.FromResult(cancelamentoSchemaVersion);
		}

		protected override string GetKeyNF(DadosCancelamento payload, DataEmissor dadosEmissor) =>
			_keyGenerator.GenerateKeyNF(payload, dadosEmissor);

		public override XDocument GenerateLote(XDocument xml, long loteId, bool isAsync)
		{
			// The versao attribute of the input document is copied onto envEvento.
			var versao = xml.GetFirstAttributeByName("versao");
			var root = new XElement(CommonConsts.NameSpaceSchemaNFCe + "envEvento", versao);

			var idLote = new XElement(CommonConsts.NameSpaceSchemaNFCe + "idLote", loteId.ToString("D15"));
			root.Add(idLote);

			// The input root already has a parent, so LINQ to XML adds a copy and the input
			// document stays intact.
			var element = xml.Root;
			root.Add(element);

			return new XDocument(root);
		}

		public override async Task<XDocument> SignAsync(XDocument nota, Certificado certificado, DataEmissor dataEmissor = null)
		{
			using var certificate = TransformX509Certificate(certificado);
			return await SignAsync(nota, "infEvento", certificate);
		}

		public override async Task<XDocument> TransformAsync(DadosCancelamento payload, DataEmissor dataEmissor, Certificado certificado = null)
		{
			var product = dataEmissor.Produtos.FirstOrDefault(o => o.Id.Equals((int)TipoProdutoEmissao)) 
				?? throw new InvalidOperationException($"NFCe product not associated with the Emissor.");

			// The environment from the issuer product overwrites any TpAmb the payload held.
			payload.TpAmb = (byte)product.TipoAmbiente;

			var versao = await GetDefaultSchemaVersionAsync(payload.Versao, dataEmissor);
			// Issuer data is passed as null, so the key generator must work from the payload
			// alone.
			var idKey = GetKeyNF(payload, null!);

			var detEvento = new DetEvento
			{
				DescEvento = "Cancelamento",
				Versao = versao,
				XJust = payload.XJust.TrimEnd(Environment.NewLine.ToCharArray()).TrimEnd(),
				NProt = string.Empty,
			};

			// NProt stays empty when no authorization protocol was given.
			if (!string.IsNullOrWhiteSpace(payload.ProtocoloAutorizacao))
			{
				detEvento.NProt = payload.ProtocoloAutorizacao;
			}

			if (payload.TpEvento == 110112)
			{
				//substituição de nfc nfe
				var releaseId = Environment.GetEnvironmentVariable("ReleaseId") ?? "DEV";
				var appBuildVersion = releaseId.Replace("Release-", "R");
				
				// The first two characters of the referenced key become COrgaoAutor, so a key
				// shorter than two characters throws.
				detEvento.COrgaoAutor = payload.ChNFeRef[..2];
				detEvento.ChNFeRef = payload.ChNFeRef;
				detEvento.DescEvento = "Cancelamento por substituicao";
				detEvento.TpAutor = "1";
				detEvento.VerAplic = appBuildVersion;
            }

			var infEvento = new InfEvento
			{
				COrgao = payload.ChNFe[..2],
				VerEvento = versao,
				TpAmb = payload.TpAmb.ToString(),
				ChNFe = payload.ChNFe,
				CNPJ = payload.GetCnpj(),
				DhEvento = payload.DhEvento,
				TpEvento = payload.TpEvento.ToString(),
				nSeqEvento = "1",
				DetEvento = detEvento,
				Id = idKey
			};

			// The serialized infEvento becomes the only child of evento, which carries the same
			// fixed version.
			var infCancelamento = Transform.SerializeEntity(infEvento);
			var root = new XElement(CommonConsts.NameSpaceSchemaNFCe + "evento", new XAttribute("versao", versao));
			root.Add(infCancelamento);

			var xmlCancelamento = CleanupXmlContentInvalidChars(root);

			return await Task.FromResult(xmlCancelamento);
		}

		/// <summary>
		/// Construtor para CancelamentoXmlSefazHandler
		/// </summary>
		public CancelamentoXmlSefazHandler(ICache cache, IXmlSignatureGenerator signedXml, IKeyGenerator<DadosCancelamento> keyGenerator, IConfiguration configuration) : 
			base(cache, signedXml, configuration)
		{
			_keyGenerator = keyGenerator;
		}
	}
}
