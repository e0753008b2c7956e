/*
 * Builds the signed NFe authorization document and the lot that wraps it, for an issuer's product.
 * XmlTransformAsync first finds the issuer product that matches TipoProdutoEmissao. It then
 * resolves the environment, the key and the schema version, asks XmlSefazElementFactory for each
 * infNFe section in a fixed order, and adds the QR code. Last, it cleans the characters.
 * GenerateLote removes any enviNFe wrapper already present and wraps the NFe again with versao,
 * idLote and indSinc. SignAsync signs the infNFe element. The public TransformAsync always throws,
 * so subclasses must build through the protected XmlTransformAsync.
 */
using Microsoft.Extensions.Configuration;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace XmlFactory.Handlers
{
	public class AutorizacaoXmlSefazHandlerBase<TPayload> : ComplexXmlSefazHandlerBase<TPayload>
		where TPayload : DadosNFCe
	{
        const string NFeTag = "NFe";
        /// <summary>
        /// Convert specific <typeparamref name="TPayload"/> payload to XML element depending on <typeparamref name="TPayload"/> type.
        /// Returns a XDocument XML element.
        /// </summary>
        /// <param name="payload">A specific <typeparamref name="TPayload"/> object containing an invoice item data to transform.</param>
        protected async Task<XDocument> XmlTransformAsync(TPayload payload, DataEmissor dataEmissor, Certificado certificado = null)
        {
			// Find the product to use
			var product = dataEmissor.Produtos.FirstOrDefault(o => o.Id.Equals((int)TipoProdutoEmissao))
				?? throw new InvalidOperationException($"{TipoProdutoEmissao.GetDescription()} product not associated with the Emissor.");

			// The caller's payload is changed in place, so IdProduto stays set after this method
			// returns.
			payload.IdProduto = TipoProdutoEmissao.ToIntValue();

			// Get environment related to selected product productID, since each product has its own environment
			var enviromentType = (SefazEnvironment)product.TipoAmbiente;

			// Get app build version from current environment variable
			var releaseId = Environment.GetEnvironmentVariable("ReleaseId") ?? "DEV";
			// For example, "Release-123" becomes "R123", and an unset variable gives "DEV"
			// unchanged.
			var appBuildVersion = releaseId.Replace("Release-", "R");
			
			var raiz = new XElement(CommonConsts.NameSpaceSchemaNFCe + NFeTag);

			// The base GetKeyNF throws NotSupportedException, so a subclass must override it. The
			// key is reused for infNFe, ide and infRespTec.
			var keyNF = GetKeyNF(payload, dataEmissor);
            // A blank payload version falls back to the cached per-UF parameter, then to the
            // MinimalSchemaVersionToUse setting. Any version at or below the minimum is replaced
            // by the minimum. For example, "4.00" against a minimum of "4.00" compares 400 <= 400
            // and returns the minimum.
            var defaultSchema = await GetDefaultSchemaVersionAsync(payload.versao, dataEmissor);

            // This is awaited before the factory is built, and the factory receives the same
            // ConfigurationXml instance.
            await ConfigurationXml.CheckUsingNTAsync(dataEmissor.Pessoa.Endereco.UF);
			var xmlSefazElementFactory = new XmlSefazElementFactory(payload, dataEmissor, Transform, appBuildVersion, ConfigurationXml);

			// This is a static call, unlike the instance calls that follow.
			var infNFe = XmlSefazElementFactory.GenerateInfNFeTag(keyNF, defaultSchema);
			var ide = xmlSefazElementFactory.GenerateIdeTag(keyNF, enviromentType);
			var nfRef = xmlSefazElementFactory.GenerateNFrefTag();
			// Only the children of the returned container are added, so the wrapper element itself
			// never appears in ide.
			foreach (var item in nfRef.Elements())
			{
				ide.AddNotNull(item);
			}
			infNFe.AddNotNull(ide);

			var emit = xmlSefazElementFactory.GenerateEmitTag();
			infNFe.AddNotNull(emit);

			var avulsa = xmlSefazElementFactory.GenerateTagAvulsa();
			infNFe.AddNotNull(avulsa);

			var dest = xmlSefazElementFactory.GenerateDestTag(enviromentType);
			infNFe.AddNotNull(dest);

			var retirada = xmlSefazElementFactory.GenerateRetiradaTag();
			infNFe.AddNotNull(retirada);

			var entrega = xmlSefazElementFactory.GenerateEntregaTag();
			infNFe.AddNotNull(entrega);

			var autXmlList = xmlSefazElementFactory.GenerateAutTag();
			foreach (var autXml in autXmlList.Elements())
			{
				infNFe.AddNotNull(autXml);
			}

			var dets = xmlSefazElementFactory.GenerateDetTag(enviromentType);
			foreach (var det in dets.Elements())
			{
				infNFe.AddNotNull(det);
			}

			// This gets the det container and the emit element, and runs before the total is
			// generated.
			XmlSefazElementFactoryBase.RemoveTagToISSQN(dets, emit);
			var total = xmlSefazElementFactory.GenerateTotalTag();
			infNFe.AddNotNull(total);

			var transp = xmlSefazElementFactory.GenerateTranspTag();
			infNFe.AddNotNull(transp);

            //Fatura e Duplicata
            var cobrFatDup = xmlSefazElementFactory.GenerateCobrFatDupTag();
            infNFe.AddNotNull(cobrFatDup);
            
            var cobr = xmlSefazElementFactory.GenerateCobrTag();
			foreach (var pag in cobr.Elements())
			{
				infNFe.AddNotNull(pag);
			}

			var infIntermed = xmlSefazElementFactory.GenerateinfIntermedTag();
			infNFe.AddNotNull(infIntermed);

			var infAdic = xmlSefazElementFactory.GenerateInfAdicTag();
			infNFe.AddNotNull(infAdic);

			var exporta = xmlSefazElementFactory.GenerateExportaTag();
			infNFe.AddNotNull(exporta);

			var compra = xmlSefazElementFactory.GenerateCompraTag();
			infNFe.AddNotNull(compra);

            // IdSolucao.Value throws InvalidOperationException when the issuer has no IdSolucao.
            var solucao = await Cache.GetSolucaoAsync(dataEmissor.Pessoa.IdSolucao.Value);
			var siglaUF = dataEmissor.Pessoa.Endereco.UF;
			var infRespTec = xmlSefazElementFactory.GenerateInfRespTec(solucao, keyNF, siglaUF);
			infNFe.AddNotNull(infRespTec);

			var agropecuario = xmlSefazElementFactory.GenerateAgropecuarioTag();
			infNFe.AddNotNull(agropecuario);

			raiz.Add(infNFe);

			// The QR code builder runs on the full root after infNFe is attached, so anything it
			// adds also goes through the character cleanup below.
			await _qrCodeBuilder.GenerateQrCodeAsync(raiz, dataEmissor, certificado, ConfigurationXml);
			var result = CleanupXmlContentInvalidChars(raiz);
			return result;
        }

        /// <summary>
        /// Construtor para AutorizacaoXmlSefazHandlerBase
        /// </summary>
        public AutorizacaoXmlSefazHandlerBase(ICache cache, IXmlSignatureGenerator signedXml, IConfiguration configuration, TipoProduto tipoProduto) :
			base(cache, signedXml, configuration)
        {
			// This replaces the NFCe default that the base class sets.
			TipoProdutoEmissao = tipoProduto;
        }

        /// <summary>
        /// Gerar um XML de lote
        /// </summary>
        public override XDocument GenerateLote(XDocument xml, long loteId, bool isAsync)
        {
			//NT 2021.001
			RemoveLoteTagIfExists(ref xml);

			// The lot takes its version from the first versao attribute found in the input
			// document.
			var versao = xml.GetFirstAttributeByName("versao").Value;
            // idLote is padded to 15 digits, so 42 becomes "000000000000042".
            var root = new XElement(CommonConsts.NameSpaceSchemaNFCe + "enviNFe",
				new XAttribute("versao", versao),
				new XElement(CommonConsts.NameSpaceSchemaNFCe + "idLote", loteId.ToString("D15"))
			);

			// indSinc is "0" when isAsync is true and "1" otherwise.
			var indSinc = isAsync ? "0" : "1";
			root.Add(new XElement(CommonConsts.NameSpaceSchemaNFCe + "indSinc", indSinc));
			// Add main/root element
			var elementFromXml = XElement.Parse(xml.ToString());
			root.Add(elementFromXml);

			return new XDocument(root);
		}

        /// <summary>
        /// Geração da assinatura
        /// </summary>
        /// <param name="dataEmissor">Ignored</param>
        public override async Task<XDocument> SignAsync(XDocument nota, Certificado certificado, DataEmissor dataEmissor = null)
        {
            // The certificate is disposed once signing finishes.
            using var certif = TransformX509Certificate(certificado);
            return await SignAsync(nota, "infNFe", certif);
        }



        [ExcludeFromCodeCoverage()]
        public override Task<XDocument> TransformAsync(TPayload payload, DataEmissor dataEmissor, Certificado certificado = null) =>
            throw new NotSupportedException();
    }
}
