/*
 * Builds the consolidation payload for StatusNota.CancelamentoRejeitado, chosen through the
 * StatusNotaStrategyId attribute. ApplyStrategyAsync fills an Nfc from the SEFAZ response and
 * attaches the base-class batch record when one is produced. The overrides point the base helpers
 * at the cancellation batch and cancellation response, and report Autorizado as the current
 * status.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using System;
using System.Threading.Tasks;

namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    [StatusNotaStrategyId(StatusNota.CancelamentoRejeitado)]
    public class CancelamentoRejeicaoStrategy : BaseStrategy
    {
        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            var ufCode = GetUfCode(context);

            // Key, status, reason, authorization protocol and receipt time are read from
            // context.XmlSefazResponse, not from the cancellation response that
            // GetXmlSefazResponse hands to the base helpers. Only nProt is read with ?., so a
            // missing nProt leaves ProtocoloAutoriza null, while the other elements are
            // dereferenced directly.
            var nota = new Nfc
            {
                ChaveAcessoRecebida = context.XmlSefazResponse.GetFirstElementByName("chNFe").Value,
                CodStatus = context.XmlSefazResponse.GetLastElementByName("cStat").Value,
                DescrStatus = context.XmlSefazResponse.GetLastElementByName("xMotivo").Value.Resize(250),
                ProtocoloAutoriza = context.XmlSefazResponse.GetLastElementByName("nProt")?.Value,
                DataHoraAutorizacao = DateTimeOffset.Parse(context.XmlSefazResponse.GetLastElementByName("dhRecbto").Value, DateTimeExtensions.GetCultureInfo()).ToBrasilStateStandardTime(ufCode),
                XmlDistribuicao = xmlDistribuicao
            };

            var notaLote = await FillNotaLoteAsync(context, cache);

            // FillNotaLoteAsync can return null, and in that case the note goes out with no batch
            // entry.
            if (notaLote != null)
                nota.NotaLotes.Add(notaLote);

            return new DadosNota
            {
                IdPDE = MidaZaId,
                Nota = nota,
                Tipo = 2,
            };
        }

        protected override StatusNota GetCurrentStatusNota(IDataConsolidationContext context) => StatusNota.Autorizado;
        protected override string GetSefazResponseTag() => "retEvento";
        protected override System.Xml.Linq.XDocument GetXmlLote(IDataConsolidationContext context) => context.XmlLoteCancelamento;
        protected override System.Xml.Linq.XDocument GetXmlSefazResponse(IDataConsolidationContext context) => context.XmlSefazResponseCancelamento;
    }
}
