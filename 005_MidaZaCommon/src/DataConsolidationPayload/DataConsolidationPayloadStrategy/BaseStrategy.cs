namespace MidaZa.Common.DataConsolidationPayload.DataConsolidationPayloadStrategy
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Domain.Extensions;
    using Domain.Interfaces;
    using Domain.Interfaces.DataConsolidationPayload;
    using Domain.Models;
    using Domain.Models.Config;
    using Domain.Models.Queue.DataConsolidationPayload;

    /// <summary>
    /// Estratégias de preenchimento de dados da nota
    /// </summary>
    public abstract class BaseStrategy : IDataConsolidationPayloadStrategy
    {
        /// <summary>
        /// Id PDE
        /// </summary>
        protected const string MidaZaId = "midaza";

        /// <summary>
        /// NFC-e
        /// </summary>
        protected const string ModeloNotaNFCe = "65";

        /// <summary>
        /// Tag com conteúdo da NF-e
        /// </summary>
        protected const string NfeTag = "NFe";

        /// <summary>
        /// Tag de assinatura digital XML
        /// </summary>
        protected const string SignatureTag = "Signature";

        /// <summary>
        /// Tipo de produto
        /// </summary>
        protected const TipoProduto TipoProdutoContext = TipoProduto.NFCe;

        /// <summary>
        /// Implementa o método a ser sobrescrito para execução da estratégia
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="xmlDistribuicao">XML de distribuição</param>
        /// <param name="cache">Instância do cache</param>
        /// <returns>Dados da nota</returns>
        protected abstract Task<DadosNota> ApplyStrategyAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache);

        /// <summary>
        /// Retorna o nome da tag de retorno do SEFAZ
        /// </summary>
        /// <returns>Nome da tag de retorno do SEFAZ</returns>
        protected abstract string GetSefazResponseTag();

        /// <summary>
        /// Cria o movimento de lote de email
        /// </summary>
        /// <param name="emails">Emails a enviar</param>
        /// <param name="uf">UF</param>
        /// <param name="versaoSchema">Versão do schema</param>
        /// <param name="wsSefaz">Informações do serviço do SEFAZ</param>
        /// <returns>Lote de movimento de email</returns>
        private static IEnumerable<NotaLoteMovEmail> CreateLoteMovEmail(string emails, UfCode uf, string versaoSchema, WsSefazCacheValue wsSefaz)
        {
            var notaLoteMovEmails = new List<NotaLoteMovEmail>();
            // Splitting on ';' and dropping blank entries turns "a@x;;b@y;" into two rows;
            // duplicate addresses are kept and each gets its own row.
            var emailsValidos = emails.Split(';').EmptyIfNull().Where(e => !string.IsNullOrWhiteSpace(e));

            foreach (var email in emailsValidos)
            {
                var notaLoteMovEmail = new NotaLoteMovEmail
                {
                    EmailEnvio = email,
                    Envio = DateTimeOffset.UtcNow.ToBrasilStateStandardTime(uf),
                    GrupoServico = (byte)wsSefaz.GrupoServico,
                    IdTpServico = (byte)wsSefaz.IdServicoTipo,
                    StatusEmail = (byte)StatusEmailEnvio.AwaitingSend,
                    UF = uf.ToString(),
                    VersaoSchema = versaoSchema,
                };

                notaLoteMovEmails.Add(notaLoteMovEmail);
            }

            return notaLoteMovEmails;
        }

        /// <summary>
        /// Preenche o email nas informações da nota
        /// </summary>
        /// <param name="nfc">Informações da nota</param>
        /// <param name="context">Informações do contexto</param>
        private static void FillEmail(Nfc nfc, IDataConsolidationContext context)
        {
            if (string.IsNullOrWhiteSpace(context.Email))
            {
                return;
            }

            nfc.Email = context.Email;
        }

        /// <summary>
        /// Recupera o XML de resposta do SEFAZ baseado na estratégia
        /// </summary>
        /// <param name="xmlResponse">XML de resposta</param>
        /// <param name="sefazResponseTag">Tag de resposta</param>
        /// <returns>XML de resposta do SEFAZ baseado na estratégia</returns>
        private static string GetXmlResponse(XDocument xmlResponse, string sefazResponseTag)
        {
            // Prefers the strategy's own reply tag; if it is absent, falls back to a status-query
            // reply and throws if neither exists.
            var xmlSefazResponseTag = xmlResponse.GetFirstElementByName(sefazResponseTag)?.ToString(SaveOptions.DisableFormatting);

            if (!string.IsNullOrWhiteSpace(xmlSefazResponseTag))
            {
                return xmlSefazResponseTag;
            }

            return xmlResponse.GetFirstElementByName("retConsSitNFe").ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Recupera os dados da nota
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>Dados da nota</returns>
        private (string Cnpj, long NotaNumero, string Serie, DateTimeOffset? Emissao) GetNotaData(IDataConsolidationContext context)
        {
            var emissao = this.GetDataEmissao(context);

            return new(context.Cnpj, context.NumeroNota, context.Serie, emissao);
        }

        /// <summary>
        /// Método executado depois da estratégia ser aplicada
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="nota">Dados da nota</param>
        protected virtual void AfterApplyStrategy(IDataConsolidationContext context, Nfc nota)
        {
        }

        /// <summary>
        /// Cria os movimentos em lotes dos emails
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="wsSefaz">Informações do serviço do SEFAZ</param>
        /// <returns>Movimento dos lotes de email</returns>
        protected IEnumerable<NotaLoteMovEmail> CreateNotaLoteMovEmail(IDataConsolidationContext context, WsSefazCacheValue wsSefaz)
        {
            var uf = this.GetUfCode(context);
            // The schema version is the first versao attribute found in the SEFAZ reply, and the
            // call throws if there is none.
            var versaoSchema = context.XmlSefazResponse.GetFirstAttributeByName("versao").Value;
            var notaLoteMovEmails = CreateLoteMovEmail(context.Email, uf, versaoSchema, wsSefaz);

            var notaLoteMovEmail = new List<NotaLoteMovEmail>();
            notaLoteMovEmail.AddRange(notaLoteMovEmails);

            return notaLoteMovEmail;
        }

        /// <summary>
        /// Preenche as informações finais da nota
        /// </summary>
        /// <param name="nfc">Informações da nota</param>
        /// <param name="context">Informações do contexto</param>
        protected virtual void FillNotaFinal(Nfc nfc, IDataConsolidationContext context)
        {
            nfc.NumeroFinal = nfc.Numero;
        }

        /// <summary>
        /// Preenche o objeto de nota do lote
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="cache">Instância do cache</param>
        /// <returns>Nota lote</returns>
        protected async Task<NotaLote> FillNotaLoteAsync(IDataConsolidationContext context, ICache cache)
        {
            // Subclasses may skip the batch entirely; the caller then gets null and must not add
            // it.
            var ignoreFillLote = this.IsIgnoreFillLote(context);

            if (ignoreFillLote)
            {
                return null;
            }

            var xmlLote = this.GetXmlLote(context);
            var uf = this.GetUfCode(context);
            // Unlike the e-mail rows, the batch version comes from the batch XML; together with
            // environment, product, action and UF it picks the cached SEFAZ service entry.
            var versaoSchema = xmlLote.GetFirstAttributeByName("versao").Value;
            var tipoAmbiente = this.GetTipoAmbiente(context);

            var wsSefazConfig = new WsSefazConfig
            {
                Enviroment = tipoAmbiente,
                Produto = TipoProdutoContext,
                SefazActionType = context.Action,
                UF = uf.ToString(),
                Version = versaoSchema,
            };

            var wsSefaz = await cache.GetWsSefazAsync(wsSefazConfig);

            var notaLote = new NotaLote
            {
                DataLote = DateTimeOffset.UtcNow.ToBrasilStateStandardTime(uf),
                Emissao = this.GetDataEmissao(context),
                GrupoServico = wsSefaz.GrupoServico,
                IdTpServico = wsSefaz.IdServicoTipo,
                Status = (byte)NotaStatus.Encerrada,
                UF = uf.ToString(),
                VersaoSchema = versaoSchema,
                XmlLote = xmlLote.ToString(SaveOptions.DisableFormatting),
            };

            var notaLoteMov = this.FillNotaLoteMov(context, wsSefaz);

            // The movement is null when there is no SEFAZ reply, and AddNotNull then leaves the
            // list empty.
            notaLote.NotaLoteMov.AddNotNull(notaLoteMov);

            return notaLote;
        }

        /// <summary>
        /// Preenche a movimentação do lote
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="wsSefaz">Informações do serviço do SEFAZ</param>
        /// <returns>Movimentação do lote</returns>
        protected virtual NotaLoteMov FillNotaLoteMov(IDataConsolidationContext context, WsSefazCacheValue wsSefaz)
        {
            var xmlSefazResponse = this.GetXmlSefazResponse(context);

            if (xmlSefazResponse == null)
            {
                return null;
            }

            var sefazResponseTag = this.GetSefazResponseTag();
            var uf = this.GetUfCode(context);

            var notaLoteMov = new NotaLoteMov
            {
                CodStatus = xmlSefazResponse.GetFirstElementByName("cStat")?.Value ?? "999",
                CodStatusNota = xmlSefazResponse.GetLastElementByName("cStat")?.Value ?? "999",
                DescrStatus = xmlSefazResponse.GetFirstElementByName("xMotivo")?.Value.Resize(250) ?? "Erro não catalogado",
                DescrStatusNota = xmlSefazResponse.GetLastElementByName("xMotivo")?.Value.Resize(250) ?? "Erro não catalogado",
                Envio = context.StartProcessTime.ToBrasilStateStandardTime(uf),
                QtdEnvio = 1,
                Retorno = DateTimeOffset.Now.ToBrasilStateStandardTime(uf),
                StatusLoteMov = (byte)NotaStatus.Encerrada,
                XmlRetorno = GetXmlResponse(xmlSefazResponse, sefazResponseTag),
            };

            var notaLoteMovEmails = this.FillNotaLoteMovEmail(context, wsSefaz);
            notaLoteMov.NotaLoteMovEmail = new List<NotaLoteMovEmail>(notaLoteMovEmails);

            return notaLoteMov;
        }

        /// <summary>
        /// Preenche os emails em um evento de autorização
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <param name="wsSefaz">Informações do serviço do SEFAZ</param>
        /// <returns>Emails que serão enviados</returns>
        protected virtual IEnumerable<NotaLoteMovEmail> FillNotaLoteMovEmail(IDataConsolidationContext context, WsSefazCacheValue wsSefaz)
        {
            return Enumerable.Empty<NotaLoteMovEmail>();
        }

        /// <summary>
        /// Recupera os valores da tag de contingência no XML do lote
        /// </summary>
        /// <param name="xmlLote">XML de lote</param>
        /// <returns>Valores da tag de contingência</returns>
        protected (DateTime? DataHoraContingencia, string JustificativaContingencia) GetContingenciaValuesFromXmlLote(XDocument xmlLote)
        {
            var dataHoraContingenciaString = xmlLote.GetFirstElementByName("dhCont")?.Value;
            DateTime? dataHoraContingencia = null;

            if (DateTime.TryParse(dataHoraContingenciaString, DateTimeExtensions.GetCultureInfo(), DateTimeStyles.None, out var dataHoraContingenciaValue))
            {
                dataHoraContingencia = dataHoraContingenciaValue;
            }

            // Pads to at least 100 chars, then cuts to 100 and trims, capping the text at 100
            // chars. Short text is unchanged, since the added leading spaces are trimmed off
            // again. Example: 130 chars become the first 100.
            var justificativaContingencia = xmlLote.GetFirstElementByName("xJust")?.Value.PadLeft(100, ' ').Substring(0, 100).Trim();

            return new (dataHoraContingencia, justificativaContingencia);
        }

        /// <summary>
        /// Recupera o status da nota corrente
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>Status da nota corrente</returns>
        protected virtual StatusNota GetCurrentStatusNota(IDataConsolidationContext context)
        {
            return context.StatusNota;
        }

        /// <summary>
        /// Recupera a data de emissão
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>Data de emissão</returns>
        protected virtual DateTimeOffset? GetDataEmissao(IDataConsolidationContext context)
        {
            var dataEmissaoString = context.XmlLote.GetFirstElementByName("dhEmi")?.Value;

            // An unparsable or missing dhEmi yields null; ExecuteAsync then falls back to the
            // current state time.
            if (!DateTimeOffset.TryParse(dataEmissaoString, DateTimeExtensions.GetCultureInfo(), DateTimeStyles.None, out var dataEmissao))
            {
                return null;
            }

            return dataEmissao;
        }

        /// <summary>
        /// Recupera o tipo do ambiente
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>Tipo do ambiente</returns>
        protected SefazEnvironment GetTipoAmbiente(IDataConsolidationContext context)
        {
            // tpAmb is required here and must be numeric, otherwise this throws.
            return (SefazEnvironment)Convert.ToInt32(context.XmlLote.GetFirstElementByName("tpAmb").Value);
        }

        /// <summary>
        /// Recupera o tipo de autorização
        /// </summary>
        /// <param name="tipoEmissao">Tipo de emissão</param>
        /// <returns>Tipo de autorização</returns>
        protected virtual byte GetTipoAutorizacao(TipoEmissao tipoEmissao)
        {
            var tipoAutorizacao = tipoEmissao == TipoEmissao.Contingencia ? TipoAutorizacao.Contingencia : TipoAutorizacao.SEFAZ;
            return (byte)tipoAutorizacao;
        }

        /// <summary>
        /// Recupera o tipo de emissão
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>Tipo de emissão</returns>
        protected virtual TipoEmissao GetTipoEmissao(IDataConsolidationContext context)
        {
            var tipoEmissaoString = context.XmlLote.GetFirstElementByName("tpEmis")?.Value;

            // A missing or unknown tpEmis is treated as normal online emission, which maps to
            // SEFAZ authorization below. Enum.TryParse also accepts any number, even one with no
            // named value.
            if (!Enum.TryParse(tipoEmissaoString, out TipoEmissao tipoEmissao))
            {
                tipoEmissao = TipoEmissao.SefazOnline;
            }

            return tipoEmissao;
        }

        /// <summary>
        /// Recupera a UF com base no primeiro segmento da chave
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>UF com base na chave</returns>
        protected virtual UfCode GetUfCode(IDataConsolidationContext context)
        {
            // The first two digits of the access key are the state code, e.g. a key starting "35"
            // yields the enum value parsed from "35".
            var ufSegment = context.XmlLote.GetChaveNotaFromIdAttribute().Substring(0, 2);
            return ufSegment.ToEnum<UfCode>();
        }

        /// <summary>
        /// Retorna o XML de lote
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>XML de lote</returns>
        protected virtual XDocument GetXmlLote(IDataConsolidationContext context)
        {
            return context.XmlLote;
        }

        /// <summary>
        /// Retorna o XML de resposta do SEFAZ
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>XML de resposta do SEFAZ</returns>
        protected virtual XDocument GetXmlSefazResponse(IDataConsolidationContext context)
        {
            return context.XmlSefazResponse;
        }

        /// <summary>
        /// Indica se deve ignorar o preenchimento do lote
        /// </summary>
        /// <param name="context">Informações do contexto</param>
        /// <returns>Indica se deve ignorar o preenchimento</returns>
        protected virtual bool IsIgnoreFillLote(IDataConsolidationContext context)
        {
            return false;
        }

        /// <summary>
        /// Aplica a estratégia de preenchimento das propriedades
        /// </summary>
        /// <param name="context">Informações de contexto</param>
        /// <param name="xmlDistribuicao">XML de distribuição</param>
        /// <param name="cache">Instância do cache</param>
        /// <returns>Tarefa assíncrona</returns>
        public async Task<DadosNota> ExecuteAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            // The subclass builds the note first; the common fields below then overwrite any
            // same-named ones it set.
            var dadosNota = await this.ApplyStrategyAsync(context, xmlDistribuicao, cache);

            var (cnpj, numeroNota, serie, emissaoRecuperada) = this.GetNotaData(context);

            // Cast assumes every strategy returns an Nfc, and throws otherwise.
            var nfc = (Nfc)dadosNota.Nota;
            var tipoEmissao = this.GetTipoEmissao(context);
            var tipoAutorizacao = this.GetTipoAutorizacao(tipoEmissao);
            var uf = this.GetUfCode(context);

            var emissao = emissaoRecuperada ?? DateTimeOffset.Now.ToBrasilStateStandardTime(uf);

            nfc.CNPJ_CPF = cnpj;
            nfc.DataHoraRecepcao = context.StartProcessTime.ToBrasilStateStandardTime(uf);
            nfc.DataHoraRetorno = DateTimeOffset.Now.ToBrasilStateStandardTime(uf);
            // Integration time uses the official national time, while the other timestamps use the
            // note's state time.
            nfc.DataIntegracao = DateTimeOffset.Now.ToOfficialBrasilStandardTime();
            nfc.Emissao = emissao;
            nfc.IdProduto = (int)TipoProdutoContext;
            nfc.Modelo = ModeloNotaNFCe;
            nfc.Numero = numeroNota;
            nfc.QrCode = context.XmlLote.GetFirstElementByName("qrCode")?.Value;
            nfc.Serie = serie;
            nfc.StatusNota = (byte)this.GetCurrentStatusNota(context);
            nfc.TipoAutorizacao = tipoAutorizacao;

            // Must follow setting Numero, because FillNotaFinal copies it into NumeroFinal.
            this.FillNotaFinal(nfc, context);
            // Leaves nfc.Email untouched when the context has no recipients.
            FillEmail(nfc, context);

            // Runs last, so overrides see the fully populated note.
            this.AfterApplyStrategy(context, nfc);

            return dadosNota;
        }
    }
}
