/*
 * Builds the consolidation payload for a denied NFC-e from the retEnviNFe response. Key, status,
 * reason, denial protocol and receipt time come from the last matching elements of
 * XmlSefazResponse. Contingency time and justification come from the batch through a base helper.
 * Unlike the other strategies here, it attaches no batch or event record and awaits no real work.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    [StatusNotaStrategyId(StatusNota.Denegado)]
    public class DenegadoStrategy : BaseStrategy
    {
        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            var ufCode = GetUfCode(context);
            // The tuple from the base helper fills DataHoraContingencia and JustificaContingencia
            // as returned, with no further parsing here.
            var (dataEmissao, reason) = GetContingenciaValuesFromXmlLote(context.XmlLote);

            var nota = new Nfc
            {
                ChaveAcessoRecebida = context.XmlSefazResponse.GetLastElementByName("chNFe").Value,
                CodStatus = context.XmlSefazResponse.GetLastElementByName("cStat").Value,
                DataHoraContingencia = dataEmissao,
                DataHoraDenegada = DateTimeOffset.Parse(context.XmlSefazResponse.GetLastElementByName("dhRecbto").Value, DateTimeExtensions.GetCultureInfo()).ToBrasilStateStandardTime(ufCode),
                DescrStatus = context.XmlSefazResponse.GetLastElementByName("xMotivo").Value.Resize(250),
                JustificaContingencia = reason,
                ProtocoloDenegada = context.XmlSefazResponse.GetLastElementByName("nProt")?.Value,
                XmlDistribuicao = xmlDistribuicao
            };

            var dadosNota = new DadosNota
            {
                IdPDE = MidaZaId,
                Nota = nota,
                Tipo = 2,
            };

            // Task.FromResult wraps the finished value so that this synchronous body still
            // satisfies the async override.
            return await Task.FromResult(dadosNota);
        }

        [ExcludeFromCodeCoverage]
        protected override string GetSefazResponseTag() => "retEnviNFe";
    }
}
