/*
 * Builds the consolidation payload for an NFC-e sent into contingency, which has no SEFAZ
 * authorization yet. ApplyStrategyAsync reads the key, contingency time and justification from the
 * batch XML, stores a copy of the NFe without its signature as XmlRecebido, and attaches the base
 * batch record with its Status overwritten. AfterApplyStrategy then copies the message of interest
 * from the SEFAZ response onto the note. No batch movement is produced and no response tag is
 * named.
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
    [StatusNotaStrategyId(StatusNota.EnviarParaContingencia)]
    public class ContingenciaStrategy : BaseStrategy
    {
        protected override void AfterApplyStrategy(IDataConsolidationContext context, Nfc nota) =>
            nota.MensagemInteresse = MensagemInteresseSefaz.FromSefazResponse(context.XmlSefazResponse);

        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            var chaveNotaLote = context.XmlLote.GetChaveNotaFromIdAttribute();

            // The signature is removed only from this copy, so context.XmlLote, along with the key
            // and dhCont read from it, keeps the signed original.
            var xmlLote = new XDocument(context.XmlLote);
            var xmlNfe = xmlLote.GetFirstElementByName(NfeTag);
            xmlNfe.GetFirstElementByName(SignatureTag).Remove();

            var ufCode = GetUfCode(context);
            var nota = new Nfc
            {
                ChaveAcessoRecebida = chaveNotaLote,
                ChaveAcessoMid = null,
                CodStatus = "M0015",
                DataHoraContingencia = DateTimeOffset.Parse(context.XmlLote.GetFirstElementByName("dhCont").Value, DateTimeExtensions.GetCultureInfo()).ToBrasilStateStandardTime(ufCode),
                DescrStatus = "Nota Incluída para Contingência.",
                JustificaContingencia = context.XmlLote.GetFirstElementByName("xJust").Value.Resize(100),
                XmlDistribuicao = xmlDistribuicao,
                XmlRecebido = xmlNfe.ToString(),
                Email = context.Email
            };

            var notaLote = await FillNotaLoteAsync(context, cache);
            if (notaLote != null)
            {
                // Status is overwritten only when the base returned a batch record, and before
                // that record is attached.
                notaLote.Status = 3;
                nota.NotaLotes.Add(notaLote);
            }

            return new DadosNota
            {
                IdPDE = MidaZaId,
                Nota = nota,
                Tipo = 2
            };
        }

        protected override NotaLoteMov FillNotaLoteMov(IDataConsolidationContext context, WsSefazCacheValue wsSefaz) => null;

        [ExcludeFromCodeCoverage]
        protected override string GetSefazResponseTag() => null;
    }
}
