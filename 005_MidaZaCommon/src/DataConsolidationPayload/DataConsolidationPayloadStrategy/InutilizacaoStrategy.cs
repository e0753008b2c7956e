/*
 * Builds the DadosNota payload for a note with status Inutilizado. Status, receipt time, reason
 * and protocol come from the last matching elements of the SEFAZ response, and the key comes from
 * the lot's Id attribute. The overridden hooks fix the response tag to retInutNFe, the
 * authorization type to Inutilizacao and the emission type to Normal, and they copy the final
 * number from the inutilization context.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;

namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    [StatusNotaStrategyId(StatusNota.Inutilizado)]
    public class InutilizacaoStrategy : BaseStrategy
    {
        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            // The UF selects the Brazilian state time zone that dhRecbto is converted into.
            UfCode ufCode = GetUfCode(context);
            // nProt is read with ?. and becomes null when absent; cStat, dhRecbto and xMotivo are
            // dereferenced directly.
            Nfc nfc = new Nfc
            {
                ChaveAcessoRecebida = context.XmlLote.GetChaveNotaFromIdAttribute(),
                CodStatus = context.XmlSefazResponse.GetLastElementByName("cStat").Value,
                DataHoraInutilizacao =
                    DateTimeOffset.Parse(context.XmlSefazResponse.GetLastElementByName("dhRecbto").Value, DateTimeExtensions.GetCultureInfo())
                        .ToBrasilStateStandardTime(ufCode),
                DescrStatus = context.XmlSefazResponse.GetLastElementByName("xMotivo").Value.Resize(250),
                ProtocoloInutiliza = context.XmlSefazResponse.GetLastElementByName("nProt")?.Value,
                XmlDistribuicao = xmlDistribuicao
            };

            DadosNota envio = new DadosNota()
            {
                IdPDE = MidaZaId,
                Nota = nfc,
                Tipo = (int)TipoIntegracao.Notas
            };

            // Nothing is awaited, so the result is wrapped with Task.FromResult.
            return await Task.FromResult(envio);
        }

        protected override void FillNotaFinal(Nfc nfc, IDataConsolidationContext context)
        {
            // Explicit cast: a context that does not implement
            // IDataConsolidationInutilizacaoContext throws InvalidCastException.
            IDataConsolidationInutilizacaoContext contextConcret = (IDataConsolidationInutilizacaoContext)context;
            nfc.NumeroFinal = contextConcret.NumeroNotaFinal;
        }

        protected override DateTimeOffset? GetDataEmissao(IDataConsolidationContext context)
        {
            UfCode ufCode = GetUfCode(context);
            // The emission date is the current clock time in the UF's state zone, not a value
            // taken from the response.
            return DateTimeOffset.Now.ToBrasilStateStandardTime(ufCode);
        }

        [ExcludeFromCodeCoverage]
        protected override string GetSefazResponseTag()
        {
            return "retInutNFe";
        }

        protected override byte GetTipoAutorizacao(TipoEmissao tipoEmissao)
        {
            return (byte)TipoAutorizacao.Inutilizacao;
        }

        protected override TipoEmissao GetTipoEmissao(IDataConsolidationContext context)
        {
            return TipoEmissao.Normal;
        }
    }
}
