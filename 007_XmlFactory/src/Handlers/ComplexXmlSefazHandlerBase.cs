using Microsoft.Extensions.Configuration;
using MidaZa.Domain.Exceptions;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace XmlFactory.Handlers
{
	/// <summary>
	/// Handler para geração de XML para formato complexos NF-e (modelo 55), NFC-e (modelo 65).
	/// </summary>
	/// <seealso cref="XmlFactory.Handlers.XmlSefazHandlerBase{TPayload}" />
	public abstract class ComplexXmlSefazHandlerBase<TPayload> : XmlSefazHandlerBase<TPayload> where TPayload : ICustomData
	{
		/// <summary>
		/// The QR code builder
		/// </summary>
		protected readonly IXmlSefazQrCodeBuilder _qrCodeBuilder;

		/// <summary>
		/// The cache
		/// </summary>
		protected readonly ICache Cache;
		/// <summary>
		/// The configuration
		/// </summary>
		protected readonly IConfiguration Configuration;

		/// <summary>
		/// Created per handler over the shared cache, and used by authorization to apply
		/// issuer-specific rules.
		/// </summary>
		protected readonly IConfigurationXml ConfigurationXml;

		/// <summary>
		/// The signed XML
		/// </summary>
		protected readonly IXmlSignatureGenerator SignedXml;

        /// <summary>
        /// The transform
        /// </summary>
        protected readonly IBelvitiaTransform Transform;

        /// <summary>
        /// Get the NF key.
        /// </summary>
        /// <param name="payload">The specific payload that implements <typeparamref name="TPayload"/>.</param>
        [ExcludeFromCodeCoverage]
        protected virtual string GetKeyNF(TPayload payload, DataEmissor dadosEmissor) =>
            throw new NotSupportedException();


        /// <summary>
        /// Verifica se existe a tag lote
		/// Se existir remove para NT 2021 1.000
        /// </summary>
        /// <param name="xml">The XDocument.</param>
        protected static void RemoveLoteTagIfExists(ref XDocument xml)
        {
			// If the document already holds a batch envelope, the inner NFe is unwrapped so it
			// isn't wrapped twice. This throws if enviNFe exists with no NFe inside it.
			var hasLoteTag = xml.GetFirstElementByName("enviNFe") != null;
			if (hasLoteTag)
			{
				var tagNfeElement = xml.GetFirstElementByName("NFe");
				xml = XDocumentHelper.Parse(tagNfeElement.ToString());
			}
        }


        /// <summary>
        /// Transforms to X509 certificate.
        /// </summary>
        /// <param name="certificado">The specific certificado that implements <see cref="Certificado"/>.</param>
        /// <exception cref="MidaZa.Domain.Exceptions.LoadX509Certificate2Exception">Unable to handle password value</exception>
        protected static X509Certificate2 TransformX509Certificate(Certificado certificado)
		{
			try
			{
				// Any failure, whether decrypting the password or loading the PFX, is surfaced as
				// LoadX509Certificate2Exception with the cause as the inner exception.
				var passwordDecrypted = CryptographyHelper.Decrypt(certificado.Senha);
				// MachineKeySet stores the private key in the machine store rather than in the
				// user profile.
				var certif = new X509Certificate2(certificado.Conteudo, passwordDecrypted, X509KeyStorageFlags.MachineKeySet);

				return certif;
			}
			catch (Exception inner)
			{
				throw new LoadX509Certificate2Exception("Unable to handle password value", inner);
			}
		}


		/// <summary>
		/// The type of the product emission
		/// </summary>
		public TipoProduto TipoProdutoEmissao { get; set; } = TipoProduto.NFCe;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComplexXmlSefazHandlerBase{TPayload}"/> class.
		/// </summary>
		/// <param name="cache">The cache.</param>
		/// <param name="signedXml">The signed XML.</param>
		protected ComplexXmlSefazHandlerBase(ICache cache, 
			IXmlSignatureGenerator signedXml, 
			IConfiguration configuration)
		{
			Cache = cache;
			Transform = new BelvitiaTransform();
			ConfigurationXml = new ConfigurationXml(Cache);
			SignedXml = signedXml;
			Configuration = configuration;

			var urlDanfeGenerator = new UrlDanfeGenerator(Transform, signedXml);
			_qrCodeBuilder = new XmlSefazQrCodeBuilder(cache, urlDanfeGenerator);
		}

		/// <summary>
		/// Signs the specified nota.
		/// </summary>
		/// <param name="nota">The nota.</param>
		/// <param name="tag">The tag.</param>
		/// <param name="certificate">The certificate.</param>
		/// <exception cref="System.InvalidOperationException">Faild to sign XML; ex</exception>
		protected async Task<XDocument> SignAsync(XDocument nota, string tag, X509Certificate2 certificate)
        {
			try
			{
				// The signature covers the element named by tag and is appended as the last child
				// of the root.
				var xmlDigitalSignature = SignedXml.GenerateSHA1Signature(nota, certificate, tag, false);
				nota.Root.Add(xmlDigitalSignature);
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException("Faild to sign XML", ex);
			}

			return await Task.FromResult(nota);
		}

        /// <summary>
        /// Gets the default schema version.
        /// </summary>
        /// <param name="versao">the actual version.</param>
        protected virtual async Task<string> GetDefaultSchemaVersionAsync(string versao, DataEmissor emissor)
        {
			// An explicit versao wins. Otherwise the cached UF parameter is used, and failing that
			// the MinimalSchemaVersionToUse setting.
			var finalVersion = versao;

			//check in the Configuration first
			var defaultSchemaVersion = Configuration["MinimalSchemaVersionToUse"];
            var uf = emissor.Pessoa.Endereco.UF;
            if (string.IsNullOrWhiteSpace(versao))
            {
				var parametroActualEmissor = ParametroConfig.AsVersaoSchema(uf);
				var emissorSchemaVersion = await Cache.GetParametroNovoAsync(parametroActualEmissor);

				finalVersion = emissorSchemaVersion is null ? defaultSchemaVersion : emissorSchemaVersion.Valor;
			}

			//check minimal schema version
			var parametroMinimalSchemaVersion = ParametroConfig.AsMinimaVersaoSchema(uf);
			var parametroMinimalSchemaVersionValue = await Cache.GetParametroNovoAsync(parametroMinimalSchemaVersion);

			if (parametroMinimalSchemaVersionValue == null) parametroMinimalSchemaVersionValue = new ParametroCacheValue { Valor = defaultSchemaVersion };
            // Versions are compared with the dots removed, so "4.00" becomes 400. "4.1" becomes
            // 41, which compares as lower than 400. A version that is equal to or below the
            // minimum is replaced by the minimum.
            var isLessThanMinimalSchemaVersion = (decimal.Parse(finalVersion.Replace(".", ""))) <= decimal.Parse( parametroMinimalSchemaVersionValue.Valor.Replace(".", ""));

            return isLessThanMinimalSchemaVersion ? parametroMinimalSchemaVersionValue.Valor : finalVersion;
        }


		/// <summary>
		/// Removes accents and non-ASCII characters from the XML content.
		/// </summary>
		/// <param name="elements">The elements.</param>
		protected static XDocument CleanupXmlContentInvalidChars(XElement elements)
        {
			// The tree is serialized to text, filtered, and parsed again, so the returned document
			// is a new instance.
			var xmlContent = elements.ToString();
			xmlContent = xmlContent
				.RemoveAccents()
				.KeepOnlyASCII32to127Chars();

			return XDocumentHelper.Parse(xmlContent);
		}
    }
}
