/*
 * Builds the NFe authorization document by handing the payload to the base XmlTransformAsync,
 * which takes the access key from the GetKeyNF override here. The key is the payload's chNFe when
 * it has visible characters, otherwise one created by the injected DadosNFe key generator.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace XmlFactory.Handlers
{
    /// <summary>
    /// Tagged with the same NFCE strategy ids as AutorizacaoXmlSefazHandler, but it handles
    /// DadosNFe and passes TipoProduto.NFe to the base.
    /// </summary>
    [StatusNotaStrategyId(StatusNota.ENVIAR_AUTORIZADO_NFCE)]
    [StatusNotaStrategyId(StatusNota.ENVIAR_CANCELAR_NFCE)]
    public class AutorizacaoNFeXmlSefazHandler : AutorizacaoXmlSefazHandlerBase<DadosNFe>
    {
        private readonly IKeyGenerator<DadosNFe> _nfceKeyGenerator;

        protected override string GetKeyNF(DadosNFe payload, DataEmissor dadosEmissor)
        {
            var chav = payload.chNFe;
            // Null, empty and whitespace-only keys, such as three spaces, all count as missing,
            // and only then is the generator called.
            if (string.IsNullOrWhiteSpace(payload.chNFe))
            {
                chav = _nfceKeyGenerator.GenerateKeyNF(payload, dadosEmissor);
            }

            return chav;
        }

        public AutorizacaoNFeXmlSefazHandler(ICache cache, IXmlSignatureGenerator signedXml, IKeyGenerator<DadosNFe> keyGenerator, IConfiguration configuration) : base(cache, signedXml, configuration, TipoProduto.NFe)
        {
            _nfceKeyGenerator = keyGenerator;
        }

        public override async Task<System.Xml.Linq.XDocument> TransformAsync(DadosNFe payload, DataEmissor dataEmissor, Certificado? certificado = null)
        {
            // Adds nothing around the base call; the document comes back exactly as
            // XmlTransformAsync builds it.
            var document = await XmlTransformAsync(payload, dataEmissor, certificado);
            return document;
        }
    }
}
