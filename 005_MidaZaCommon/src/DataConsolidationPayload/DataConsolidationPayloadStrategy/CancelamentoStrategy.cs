/*
 * Builds the consolidation payload for a cancelled NFC-e. ApplyStrategyAsync takes the
 * cancellation data from XmlLoteCancelamento and XmlSefazResponseCancelamento, takes the
 * authorization data from the original XmlSefazResponse, and attaches one NotaEvento from
 * FillNotaEventoAsync. That method looks up web-service details in the cache and calls
 * BuildXmlEvento, which merges the cancellation event and its SEFAZ return into a procEventoNFe
 * document. The GetXmlLote, GetXmlSefazResponse and GetUfCode overrides make both these helpers
 * and the base class read the cancellation documents.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    [StatusNotaStrategyId(StatusNota.Cancelamento)]
    public class CancelamentoStrategy : BaseStrategy
    {
        /// <summary>
        /// Returns a procEventoNFe element as a string, holding the batch's versao attribute, the
        /// batch's first evento and the response's first retEvento. XElement.Add copies nodes that
        /// already have a parent, so the source documents stay unchanged.
        /// </summary>
        private string BuildXmlEvento(IDataConsolidationContext context)
        {
            var xmlLote = GetXmlLote(context);
            var xmlRetorno = GetXmlSefazResponse(context);

            var procEventoNFe = new XElement(CommonConsts.NameSpaceSchemaNFCe + "procEventoNFe");

            // Atribui a versao
            var versao = xmlLote.GetFirstAttributeByName("versao");
            procEventoNFe.Add(versao);

            // Trata o evento
            var evento = xmlLote.GetFirstElementByName("evento");
            procEventoNFe.Add(evento);

            // Trata o retorno do evento
            var retorno = xmlRetorno.GetFirstElementByName("retEvento");
            procEventoNFe.Add(retorno);

            return procEventoNFe.ToString();
        }

        private async Task<NotaEvento> FillNotaEventoAsync(IDataConsolidationContext context, ICache cache)
        {
            var xmlLote = GetXmlLote(context);
            var xmlRetorno = GetXmlSefazResponse(context);
            // Convert.ToInt32 throws if idLote is not numeric or is above Int32.MaxValue. The
            // result becomes the event Id.
            var idLote = Convert.ToInt32(xmlLote.GetFirstElementByName("idLote").Value);
            var protocolo = xmlRetorno.GetFirstElementByName("nProt")?.Value;
            var uf = GetUfCode(context).ToString();
            var versaoSchema = xmlLote.GetFirstAttributeByName("versao").Value;
            var enviroment = GetTipoAmbiente(context);

            // The cache lookup key combines the environment, product NFCe, the context action, the
            // UF from the cancellation key and the batch schema version. The returned entry
            // supplies GrupoServico and IdServicoTipo.
            var wsSefazConfig = new WsSefazConfig
            {
                Enviroment = enviroment,
                Produto = TipoProduto.NFCe,
                SefazActionType = context.Action,
                UF = uf,
                Version = versaoSchema
            };
            var wsSefaz = await cache.GetWsSefazAsync(wsSefazConfig);
            var xmlEvento = BuildXmlEvento(context);

            return new NotaEvento
            {
                Id = idLote,
                Protocolo = protocolo,
                GrupoServico = wsSefaz.GrupoServico,
                IdTpServico = wsSefaz.IdServicoTipo,
                UF = uf,
                VersaoSchema = versaoSchema,
                XmlDistribuicao = xmlEvento
            };
        }

        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            var ufCode = GetUfCode(context);
            var dhRegEvento = context.XmlSefazResponseCancelamento.GetLastElementByName("dhRegEvento")?.Value;
            var dhRecbto = context.XmlSefazResponse.GetLastElementByName("dhRecbto").Value;
            // The event registration time from the cancellation response takes priority. Only when
            // dhRegEvento is absent does the original receipt time dhRecbto become
            // DataHoraCancelamento.
            var dhStr = dhRegEvento ?? dhRecbto;

            var nota = new Nfc
            {
                ChaveAcessoRecebida = context.XmlLoteCancelamento.GetFirstElementByName("chNFe").Value,
                CodStatus = context.XmlSefazResponseCancelamento.GetLastElementByName("cStat").Value,
                DataHoraCancelamento = DateTimeOffset.Parse(dhStr, DateTimeExtensions.GetCultureInfo()).ToBrasilStateStandardTime(ufCode),
                DescrStatus = context.XmlSefazResponseCancelamento.GetLastElementByName("xMotivo").Value.Resize(250),
                ProtocoloCancela = context.XmlSefazResponseCancelamento.GetLastElementByName("nProt")?.Value,
                ProtocoloAutoriza = context.XmlSefazResponse.GetLastElementByName("nProt").Value,
                DataHoraAutorizacao = DateTimeOffset.Parse(context.XmlSefazResponse.GetLastElementByName("dhRecbto").Value, DateTimeExtensions.GetCultureInfo()).ToBrasilStateStandardTime(ufCode),
                XmlDistribuicao = xmlDistribuicao
            };

            var notaEvento = await FillNotaEventoAsync(context, cache);
            nota.NotaEventos.Add(notaEvento);

            return new DadosNota
            {
                IdPDE = MidaZaId,
                Nota = nota,
                Tipo = 2,
            };
        }

        [ExcludeFromCodeCoverage]
        protected override string GetSefazResponseTag() => "retEvento";

        protected override UfCode GetUfCode(IDataConsolidationContext context)
        {
            // The two characters starting at index 6 of the key from the cancellation batch's Id
            // attribute are converted with ToEnum. The resulting UF drives both the time-zone
            // conversion of the dates and the UF in the cache key.
            var chaveNota = context.XmlLoteCancelamento.GetChaveNotaFromIdAttribute();
            var codUf = chaveNota.Substring(6, 2);
            return codUf.ToEnum<UfCode>();
        }

        protected override XDocument GetXmlLote(IDataConsolidationContext context) => context.XmlLoteCancelamento;
        protected override XDocument GetXmlSefazResponse(IDataConsolidationContext context) => context.XmlSefazResponseCancelamento;
    }
}
