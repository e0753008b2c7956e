/*
 * Builds the SEFAZ request that voids a range of note numbers (inutilização). TransformAsync takes
 * the environment from the issuer's product for TipoProdutoEmissao. It derives the numeric UF code
 * and the key through the injected generator, then fills InfInut. The result is serialized,
 * wrapped in inutNFe with the schema version, and cleaned of invalid characters. SignAsync signs
 * the infInut element.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using Microsoft.Extensions.Configuration;

namespace XmlFactory.Handlers
{
	[StatusNotaStrategyId(StatusNota.Inutilizacao)]
	public class InutilizacaoXmlSefazHandler : ComplexXmlSefazHandlerBase<DadosInutilizacao>
	{
		private readonly IKeyGenerator<DadosInutilizacao> _nfceKeyGenerator;

		public InutilizacaoXmlSefazHandler(ICache cache, IXmlSignatureGenerator signedXml, IKeyGenerator<DadosInutilizacao> nfceKeyGenerator, IConfiguration configuration) 
			: base(cache, signedXml, configuration)
		{
			_nfceKeyGenerator = nfceKeyGenerator;
		}

		protected override string GetKeyNF(DadosInutilizacao payload, DataEmissor dadosEmissor)
		{
			return _nfceKeyGenerator.GenerateKeyNF(payload, dadosEmissor);
		}

		public override async Task<XDocument> SignAsync(XDocument nota, Certificado certificado, DataEmissor dataEmissor = null)
		{
			using var certif = TransformX509Certificate(certificado);

			return await base.SignAsync(nota, "infInut", certif);
		}

		public override async Task<XDocument> TransformAsync(DadosInutilizacao payload, DataEmissor dataEmissor, Certificado certificado = null)
		{
			// Throws when the issuer has no product matching TipoProdutoEmissao.
			var product = dataEmissor.Produtos.FirstOrDefault(o => o.Id == (int)TipoProdutoEmissao)
				?? throw new InvalidOperationException("NFCe product not associated with the Emissor.");

			// This mutates the payload, so the key generator called below sees the product's
			// environment.
			payload.TpAmb = (byte)product.TipoAmbiente;

			// Parses the UF abbreviation as a UfCode member name and takes its numeric value. An
			// unknown abbreviation throws ArgumentException.
			var ufCode = (int)Enum.Parse(typeof(UfCode), dataEmissor.Pessoa.Endereco.UF);
			var chave = GetKeyNF(payload, dataEmissor);

			var inutilizacao = new Models.Inutilizacao.InfInut()
			{
				Ano = payload.Ano.ToString().PadLeft(4, '0').Substring(2, 2),
				Chave = chave,
				Cnpj = payload.Cnpj,
				CUf = ufCode.ToString(),
				NNfFin = payload.NNfFin.ToString(),
				NNfIni = payload.NNfIni.ToString(),
				Serie = payload.Serie.ToString(),
				TpAmb = payload.TpAmb.ToString(),
				XJust = payload.XJust.TrimEnd(Environment.NewLine.ToCharArray()).TrimEnd()
			};

			var infInut = Transform.SerializeEntity(inutilizacao);
			var versao = await GetDefaultSchemaVersionAsync(payload.Versao, dataEmissor);
			var root = new XElement(CommonConsts.NameSpaceSchemaNFCe + "inutNFe", new XAttribute("versao", versao));

			root.Add(infInut);

			// The cleaned element is returned as the unsigned request.
			return CleanupXmlContentInvalidChars(root);
		}
	}
}
