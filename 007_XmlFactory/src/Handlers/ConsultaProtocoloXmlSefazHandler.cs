/*
 * Builds the consSitNFe query that asks for an invoice's status by its key. The document holds the
 * payload's schema version, the environment as an integer, the fixed xServ value "CONSULTAR" and
 * chNFe. The result is returned in a completed task.
 */
using MidaZa.Domain.Exceptions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using System;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace XmlFactory.Handlers
{
	/// <seealso cref="XmlFactory.Handlers.XmlSefazHandlerBase{MidaZa.Domain.Models.RequestPayload.Consulta.DadosConsultaProtocolo}" />
	public class ConsultaProtocoloXmlSefazHandler : XmlSefazHandlerBase<DadosConsultaProtocolo>
	{
		/// <summary>
		/// Transforms the asynchronous.
		/// </summary>
		/// <param name="payload">The payload.</param>
		/// <param name="certificado">The certificado.</param>
		/// <exception cref="System.InvalidCastException">Falha inesperada na transformação dos dados no padrão XML SEFAZ.</exception>
		public override Task<XDocument> TransformAsync(DadosConsultaProtocolo payload, DataEmissor dataEmissor, Certificado certificado = null)
        {
			// Any exception raised while building, for example from reading the payload, is
			// rethrown as InvalidCastException with the original exception as the inner one.
			try
			{
				var root = new XElement(
					CommonConsts.NameSpaceSchemaNFCe + "consSitNFe",
					new XAttribute("versao", payload.VersaoSchema),
					new XElement(CommonConsts.NameSpaceSchemaNFCe + "tpAmb", (int)payload.GetTipoAmbiente()),
					new XElement(CommonConsts.NameSpaceSchemaNFCe + "xServ", "CONSULTAR"),
					new XElement(CommonConsts.NameSpaceSchemaNFCe + "chNFe", payload.ChaveNota)
					);

				// The document is built synchronously, so a failure surfaces at the call itself
				// and not when the task is awaited.
				return Task.FromResult(new XDocument(root));
            }
            catch (Exception ex)
            {
                throw new System.InvalidCastException("Falha inesperada na transformação dos dados no padrão XML SEFAZ.\n", ex);
            }
		}
	}
}
