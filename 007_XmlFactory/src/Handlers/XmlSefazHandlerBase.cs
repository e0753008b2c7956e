using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models.Config;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace XmlFactory.Handlers
{
	/// <summary>
	/// Base of every XML handler. Documents that are not signed or sent in a lot (queries, CF-e,
	/// which the SAT device signs) keep the defaults, which hand the document back unchanged.
	/// </summary>
	public abstract class XmlSefazHandlerBase<TPayload> : IXmlSefazHandler<TPayload> where TPayload : ICustomData
	{
		public virtual XDocument GenerateLote(XDocument xml, long loteId, bool isAsync) => xml;

		public virtual Task<XDocument> SignAsync(XDocument nota, Certificado certificado, DataEmissor dataEmissor = null) =>
			Task.FromResult(nota);

		public abstract Task<XDocument> TransformAsync(TPayload payload, DataEmissor dataEmissor, Certificado certificado = null);
	}
}
