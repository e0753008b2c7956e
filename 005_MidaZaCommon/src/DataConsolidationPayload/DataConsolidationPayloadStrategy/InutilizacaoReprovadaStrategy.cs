/*
 * Builds the consolidation payload for StatusNota.InutilizacaoReprovada. ApplyStrategyAsync takes
 * the inutNFe element from the context's batch document, or else parses it from the note's stored
 * batch string. It strips the signature from a copy of that element and fills the note from the
 * retInutNFe response. The overrides fix the emission type to WEBSERVICE, the authorization type
 * to 4 and the emission date to the current time in the state's zone.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    [StatusNotaStrategyId(StatusNota.InutilizacaoReprovada)]
    public class InutilizacaoReprovadaStrategy : BaseStrategy
    {
        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            // The ?? fallback covers a context whose XmlLote has no inutNFe. In that case
            // XElement.Parse throws if context.Nota.XmlLote is not well-formed XML.
            var xmlLote = context.XmlLote.GetFirstElementByName("inutNFe") ?? XElement.Parse(context.Nota.XmlLote).GetFirstElementByName("inutNFe");
            // Copying before Remove keeps the signature in the source element, while XmlRecebido
            // receives the unsigned copy.
            var xmlInut = new XElement(xmlLote);
            xmlInut.GetFirstElementByName(SignatureTag).Remove();

            var ufCode = GetUfCode(context);

            var nota = new Nfc
            {
                ChaveAcessoRecebida = xmlInut.GetChaveNotaFromIdAttribute(),
                CodStatus = context.XmlSefazResponse.GetLastElementByName("cStat").Value,
                DataHoraInutilizacao = DateTimeOffset.Parse(context.XmlSefazResponse.GetLastElementByName("dhRecbto").Value, DateTimeExtensions.GetCultureInfo()).ToBrasilStateStandardTime(ufCode),
                DescrStatus = context.XmlSefazResponse.GetLastElementByName("xMotivo").Value.Resize(250),
                XmlRecebido = xmlInut.ToString()
            };

            var notaLote = await FillNotaLoteAsync(context, cache);

            if (notaLote != null)
                nota.NotaLotes.Add(notaLote);

            return new DadosNota
            {
                IdPDE = MidaZaId,
                Nota = nota,
                Tipo = 2,
            };
        }

        /// <summary>
        /// Uses DateTimeOffset.Now converted to the UF's standard time instead of any date from the
        /// XML, so each run yields a different value.
        /// </summary>
        protected override DateTimeOffset? GetDataEmissao(IDataConsolidationContext context)
        {
            var ufCode = GetUfCode(context);
            return DateTimeOffset.Now.ToBrasilStateStandardTime(ufCode);
        }

        [ExcludeFromCodeCoverage]
        protected override string GetSefazResponseTag() => "retInutNFe";

        /// <summary>
        /// The tipoEmissao argument is ignored.
        /// </summary>
        protected override byte GetTipoAutorizacao(TipoEmissao tipoEmissao) => 4;

        protected override TipoEmissao GetTipoEmissao(IDataConsolidationContext context) => TipoEmissao.WEBSERVICE;
    }
}
