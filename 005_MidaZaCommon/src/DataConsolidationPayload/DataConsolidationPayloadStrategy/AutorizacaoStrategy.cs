namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Domain.Extensions;
    using Domain.Interfaces;
    using Domain.Interfaces.DataConsolidationPayload;
    using Domain.Models;
    using Domain.Models.Config;
    using Domain.Models.Queue.DataConsolidationPayload;

    /// <summary>
    /// Representa a estratégia de preenchimento de informações para retorno de autorização
    /// </summary>
    [StatusNotaStrategyId(StatusNota.Autorizado)]
    public class AutorizacaoStrategy : BaseStrategy
    {
        /// <summary>
        /// Método executado após a aplicação da estratégia
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="nota">Dados da nota</param>
        protected override void AfterApplyStrategy(IDataConsolidationContext context, Nfc nota)
        {
            nota.MensagemInteresse = MensagemInteresseSefaz.FromSefazResponse(context.XmlSefazResponse);
        }

        /// <summary>
        /// Aplica a estratégica de preenchimento das propriedades
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="xmlDistribuicao">XML de distribuição</param>
        /// <param name="cache">Instância do cache</param>
        /// <returns>Dados com todas as informações relevantes</returns>
        protected override async Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            // The cached issuer record is dereferenced without a check, so a missing record for
            // this CNPJ throws here.
            var dataEmissor = await cache.GetDataEmissorAsync(context.Cnpj);

            if (!string.IsNullOrEmpty(dataEmissor.Cadastro.EmailXmlStatusFinal))
            {
                // Appends the issuer's final-status address to the recipient list, so an empty
                // context.Email yields a leading ';', which CreateLoteMovEmail later drops as a
                // blank entry.
                context.Email = $"{context.Email};{dataEmissor.Cadastro.EmailXmlStatusFinal}";
            }

            // The UF comes from the first two digits of the access key in the batch XML, not from
            // the SEFAZ reply.
            var uf = this.GetUfCode(context);

            // Contingency values are optional: both come back null when the batch has no dhCont or
            // xJust.
            var (dataHoraContingencia, justificativaContingencia) = this.GetContingenciaValuesFromXmlLote(context.XmlLote);

            // chNFe, cStat, dhRecbto and xMotivo are read without null checks and throw if absent;
            // only nProt may be missing. The last element of each name is taken, so with a
            // batch-level and a note-level status, the note-level one wins.
            var nota = new Nfc
            {
                ChaveAcessoRecebida = context.XmlSefazResponse.GetLastElementByName("chNFe").Value,
                CodStatus = context.XmlSefazResponse.GetLastElementByName("cStat").Value,
                DataHoraAutorizacao = DateTimeOffset.Parse(context.XmlSefazResponse.GetLastElementByName("dhRecbto").Value, DateTimeExtensions.GetCultureInfo()).ToBrasilStateStandardTime(uf),
                DataHoraContingencia = dataHoraContingencia,
                DescrStatus = context.XmlSefazResponse.GetLastElementByName("xMotivo").Value.Resize(250),
                JustificaContingencia = justificativaContingencia,
                ProtocoloAutoriza = context.XmlSefazResponse.GetLastElementByName("nProt")?.Value,
                XmlDistribuicao = xmlDistribuicao,
            };

            // Runs after the e-mail merge above on purpose: IsIgnoreFillLote and the e-mail rows
            // both read context.Email as updated there.
            var notaLote = await this.FillNotaLoteAsync(context, cache);

            // Null when there are no recipients, so no batch is stored for that note.
            if (notaLote != null)
            {
                nota.NotaLotes.Add(notaLote);
            }

            return new DadosNota
            {
                IdPDE = MidaZaId,
                Nota = nota,
                Tipo = 2,
            };
        }

        /// <summary>
        /// Preenche os emails em um evento de autorização
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="wsSefaz">Informações do serviço do SEFAZ</param>
        /// <returns>Emails que serão enviados</returns>
        protected override IEnumerable<NotaLoteMovEmail> FillNotaLoteMovEmail(IDataConsolidationContext context, WsSefazCacheValue wsSefaz)
        {
            return this.CreateNotaLoteMovEmail(context, wsSefaz);
        }

        /// <summary>
        /// Retorna o nome da tag de retorno do SEFAZ
        /// </summary>
        /// <returns>Nome da tag de retorno do SEFAZ</returns>
        protected override string GetSefazResponseTag()
        {
            return "retEnviNFe";
        }

        /// <summary>
        /// Indica se deve ignorar o preenchimento do lote
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>Indica se deve ignorar o preenchimento</returns>
        protected override bool IsIgnoreFillLote(IDataConsolidationContext context)
        {
            // With no recipients at all, the whole batch record is skipped, not just the e-mails.
            return string.IsNullOrWhiteSpace(context.Email);
        }
    }
}
