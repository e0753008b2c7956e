/*
 * Builds the payload for notes in either incomplete-process status, carrying the originally
 * received XML instead of a SEFAZ result. The received element is chosen by action: envEvento for
 * cancellation events, inutNFe for inutilization and NfeTag otherwise. It is looked up first in
 * the context's parsed lot and then in the stored note's XmlLote text. The signature is stripped
 * from a copy, and a NotaLote is attached when the base class produces one. Movement data and the
 * response tag are both null.
 */
using System.Collections.Generic;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using System.Threading.Tasks;
using System.Xml.Linq;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    [StatusNotaStrategyId(StatusNota.ProcessoIncompleto)]
    [StatusNotaStrategyId(StatusNota.ProcessoIncompletoBelviTia)]
    public class ProcessoIncompletoStrategy : BaseStrategy
    {
        /// <summary>
        /// Built once per instance; actions missing from it fall back to NfeTag in GetElementTag.
        /// </summary>
        private readonly IDictionary<SefazAction, string> _elementByAction;

        public ProcessoIncompletoStrategy()
        {
            _elementByAction = InitializeElementTag();
        }

        /// <summary>
        /// Parses notaLote only when the element is absent from lote.
        /// </summary>
        private static XElement GetXmlLote(XDocument lote, string notaLote, string tagElementName)
        {
            XElement xmlLote =
                lote.GetFirstElementByName(tagElementName);
            if (xmlLote == null)
            {
                xmlLote = XDocumentHelper.Parse(notaLote).GetFirstElementByName(tagElementName);
            }

            return xmlLote;
        }

        private static IDictionary<SefazAction, string> InitializeElementTag()
        {
            Dictionary<SefazAction, string> elementsAction = new Dictionary<SefazAction, string>()
            {
                { SefazAction.EventosCancelamento, "envEvento" },
                { SefazAction.Inutilizacao, "inutNFe" },
            };

            return elementsAction;
        }

        private string GetElementTag(SefazAction action)
        {
            if (!_elementByAction.TryGetValue(action, out string element))
            {
                return NfeTag;
            }

            return element;
        }

        /// <summary>
        /// Cancellation events search XmlLoteCancelamento; every other action searches XmlLote.
        /// </summary>
        private XElement GetXmlRecebido(IDataConsolidationContext context)
        {
            string elementToSearch = GetElementTag(context.Action);

            if (context.Action.Equals(SefazAction.EventosCancelamento))
            {
                return GetXmlLote(context.XmlLoteCancelamento, context.Nota?.XmlLote, elementToSearch);
            }

            return GetXmlLote(context.XmlLote, context.Nota?.XmlLote, elementToSearch);
        }

        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            XElement xmlRecebido = GetXmlRecebido(context);
            string chaveNota = xmlRecebido.GetChaveNotaFromIdAttribute();
            // The XElement copy constructor makes a deep copy, so removing the signature leaves
            // the context's document intact; the key was already read from the original.
            XElement xmlRecebidoSemAssinatura = new XElement(xmlRecebido);
            xmlRecebidoSemAssinatura.GetFirstElementByName(SignatureTag).Remove();

            Nfc nota = new Nfc()
            {
                ChaveAcessoRecebida = chaveNota,
                XmlRecebido = xmlRecebidoSemAssinatura.ToString(),
            };

            NotaLote notaLoteCte = await FillNotaLoteAsync(context, cache);
            if (notaLoteCte != null)
            {
                nota.NotaLotes.Add(notaLoteCte);
            }

            DadosNota envio = new DadosNota()
            {
                IdPDE = MidaZaId,
                Nota = nota,
                Tipo = (int)TipoIntegracao.Notas,
            };

            return envio;
        }

        protected override NotaLoteMov FillNotaLoteMov(IDataConsolidationContext context, WsSefazCacheValue wsSefaz)
        {
            return null;
        }

        [ExcludeFromCodeCoverage]
        protected override string GetSefazResponseTag()
        {
            return null;
        }

        /// <summary>
        /// Prefers the cancellation lot and uses XmlLote only when it is null; this override is
        /// separate from the static three-argument GetXmlLote above.
        /// </summary>
        protected override XDocument GetXmlLote(IDataConsolidationContext context)
        {
            XDocument xmlLote = context.XmlLoteCancelamento ?? context.XmlLote;
            return xmlLote;
        }
    }
}
