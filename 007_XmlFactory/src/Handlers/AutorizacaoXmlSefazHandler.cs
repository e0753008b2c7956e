/*
 * Builds the NFCe authorization document through the base XmlTransformAsync and supplies the
 * access key via GetKeyNF. That key is the payload's chNFe when it holds visible characters,
 * otherwise one from the injected DadosNFCe generator.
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
    /// Manipular o Xml para SEFAZ 
    /// </summary>
    [StatusNotaStrategyId(StatusNota.ENVIAR_AUTORIZADO_NFCE)]
    [StatusNotaStrategyId(StatusNota.ENVIAR_CANCELAR_NFCE)]
	public class AutorizacaoXmlSefazHandler : AutorizacaoXmlSefazHandlerBase<DadosNFCe>
	{
        /// <summary>
        /// Set once in the constructor and read only by GetKeyNF.
        /// </summary>
        private readonly IKeyGenerator<DadosNFCe> _nfceKeyGenerator;

        protected override string GetKeyNF(DadosNFCe payload, DataEmissor dadosEmissor)
        {
            var chav = payload.chNFe;
            // A chNFe that is null, empty or only spaces is treated as absent and replaced by the
            // generator's output.
            if (string.IsNullOrWhiteSpace(payload.chNFe))
            {
                chav = _nfceKeyGenerator.GenerateKeyNF(payload, dadosEmissor);
            }

            return chav;
        }

        public override async Task<System.Xml.Linq.XDocument> TransformAsync(DadosNFCe payload, DataEmissor dataEmissor, Certificado? certificado = null)
        {
            // Returns the base result unchanged; no extra steps wrap the shared transformation.
            var document = await XmlTransformAsync(payload, dataEmissor, certificado);
            return document;
        }

        /// <summary>
        /// Passes TipoProduto.NFCe to the base, and the key generator is used only when the payload
        /// has no key.
        /// </summary>
        public AutorizacaoXmlSefazHandler(ICache cache, IXmlSignatureGenerator xmlSignatureGenerator, IKeyGenerator<DadosNFCe> keyGenerator, IConfiguration configuration) : base(cache, xmlSignatureGenerator, configuration, TipoProduto.NFCe)
        {
            _nfceKeyGenerator = keyGenerator;
        }
    }
}
