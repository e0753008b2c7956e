/*
 * Builds the payload for a rejected note from three sources: contingency date and justification
 * from the lot, the NFe element without its signature, and the last cStat and xMotivo of the SEFAZ
 * response. The status defaults to "999" and "Erro não catalogado" when the response or either
 * element is missing. IdPDE is the literal "midaza", and a NotaLote is attached only when
 * FillNotaLoteAsync returns one.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Xml.Linq;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;

namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    [StatusNotaStrategyId(StatusNota.Rejeitado)]
    public class RejeicaoStrategy : BaseStrategy
    {
        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            (System.DateTime? dataHoraContingencia, string justificativaContingencia) = GetContingenciaValuesFromXmlLote(context.XmlLote);
            // Wrapping the lot in a new XDocument copies it, so removing Signature does not alter
            // context.XmlLote.
            XElement lote = new XDocument(context.XmlLote).GetFirstElementByName("NFe");
            lote.GetFirstElementByName("Signature")?.Remove();
            string codStatus = context.XmlSefazResponse?.GetLastElementByName("cStat")?.Value ?? "999";
            string descrStatus =
                context.XmlSefazResponse?.GetLastElementByName("xMotivo")?.Value.Resize(250) ?? "Erro não catalogado";

            Nfc nota = new Nfc()
            {
                ChaveAcessoRecebida = context.XmlLote.GetChaveNotaFromIdAttribute(),
                DataHoraContingencia = dataHoraContingencia,
                CodStatus = codStatus,
                DescrStatus = descrStatus,
                JustificaContingencia = justificativaContingencia,
                XmlRecebido = lote.ToString(),
                Email = context.Email
            };

            NotaLote notaLote = await FillNotaLoteAsync(context, cache);
            if (notaLote != null)
            {
                nota.NotaLotes.Add(notaLote);
            }

            DadosNota envio = new DadosNota()
            {
                IdPDE = "midaza",
                Nota = nota,
                Tipo = (int)TipoIntegracao.Notas,
            };

            return envio;
        }

        protected override string GetSefazResponseTag()
        {
            return "retEnviNFe";
        }

        /// <summary>
        /// Lot filling is skipped unless the emission type extracted from the access key equals
        /// ContingenciaOffLineNFCe. A value that fails int.TryParse leaves 0 and is skipped too.
        /// </summary>
        protected override bool IsIgnoreFillLote(IDataConsolidationContext context)
        {
            string chaveNota = context.XmlLote?.GetChaveNotaFromIdAttribute();
            _ = int.TryParse(ChaveDataExtractorHelper.GetTipoEmissaoFromChaveNota(chaveNota), out int tipoEmissao);
            bool isNfce = tipoEmissao.Equals((int)TipoEmissao.ContingenciaOffLineNFCe);
            if (isNfce)
            {
                return false;
            }

            return true;
        }
    }
}
