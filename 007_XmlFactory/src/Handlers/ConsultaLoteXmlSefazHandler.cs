/*
 * Builds the consReciNFe query that asks for a lot's result by its receipt number. The document
 * holds the payload's schema version, the environment as an integer and nRec. No signing or
 * asynchronous work is involved, so the document is returned in a completed task.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace XmlFactory.Handlers
{
	/// <seealso cref="XmlFactory.Handlers.XmlSefazHandlerBase{MidaZa.Domain.Models.RequestPayload.Consulta.DadosConsultaLote}" />
	public class ConsultaLoteXmlSefazHandler : XmlSefazHandlerBase<DadosConsultaLote>
    {
		/// <summary>
		/// Transforms the asynchronous.
		/// </summary>
		/// <param name="payload">The payload.</param>
		/// <param name="certificado">The certificado.</param>
		public override Task<XDocument> TransformAsync(DadosConsultaLote payload, DataEmissor dataEmissor, Certificado certificado = null)
        {
			var root = new XElement(
				CommonConsts.NameSpaceSchemaNFCe + "consReciNFe",
				new XAttribute("versao", payload.VersaoSchema)
				);

			// The environment enum is written as its numeric value.
			root.Add(new XElement(CommonConsts.NameSpaceSchemaNFCe + "tpAmb", (int)payload.GetTipoAmbiente()));
			root.Add(new XElement(CommonConsts.NameSpaceSchemaNFCe + "nRec", payload.NumeroRecibo));

			return Task.FromResult(new XDocument(root));
        }
    }
}
