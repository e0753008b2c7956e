/*
 * Bridges local fiscal-document data with a remote web API and a SAT device. Most public methods
 * follow the same path: validate the request, load emitter data from the database, build an
 * Infrastructure.Comunicacao, call a MIDWebApi or NFCWebApi route through ExecutaHttp, and
 * deserialize the reply. Some reports then merge local pending rows into the server's totals. The
 * SAP methods read integration records and turn their stored JSON replies into per-coupon
 * messages. The comunicacao and _dadosAutorizacao fields are shared between calls: each server
 * call replaces comunicacao and passes _dadosAutorizacao by reference so RetornaDadosComunicacao
 * can fill it before ExecutaHttp runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Text;
using System.Xml.Serialization;
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Models;
using Client.BLL.Modelos;
using Client.BLL.Resources;
using Client.BLL.Transmissao;
using Client.BLL.Utils.NotaRepository;
using Client.BLL.Utils.XMLs;
using Client.BLL.XML;
using Client.BMD;
using Client.BMD.Context;
using Client.Common;
using Client.Common.Constants;
using Client.Common.External;
using Client.Common.External.Model;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using Client.DAL;
using Client.DAL.Infrastructure;
using Client.Tools.Infrastructure;
using MidaZa.Domain.Extensions;
using Polly;
using RetornoPadrao = MidaZa.Domain.Models.RetornoPadrao;
using TipoProduto = MidaZa.Domain.Models.TipoProduto;
using Newtonsoft.Json;
using DadosEmissor = MidaZa.Domain.Models.Config.DadosEmissor;
using Config = MidaZa.Domain.Models.Config;
using AutorizacoesPendentes = Client.BMD.AutorizacoesPendentes;
using IntegracaoSap = Client.BMD.IntegracaoSap;
using NotaDetalhePesquisa = Client.Common.External.Model.NotaDetalhePesquisa;
using StatusSat = Client.Common.External.Model.StatusSat;
using Process = Client.Common.External.Process;

namespace Client.BLL.Produtos
{
    /// <summary>
    /// Every helper built in the constructor shares the ClientCoreDBContext passed in. Helpers
    /// created inside methods, such as ModeloSatBll, Sat and TransferDataToRepositoryResolve,
    /// receive that same context too, so reads and updates made through one instance all go through
    /// it.
    /// </summary>
    public class Mid
    {
        private const string contentType = "application/json; charset=utf-8";

        private readonly AutenticacaoBll _autenticacaoBLL;
        private readonly AutorizacoesPendentesBll _autorizacoesPendentesBLL;
        private readonly ComunicacoesBll _comunicacoesBLL;
        private readonly ConfiguracoesBll _configuracoesBLL;

        private readonly ClientCoreDBContext _db;
        private readonly EmissorPrincipalBll _emissorPrincipalBLL;
        private readonly EmitBll _emitBLL;
        private readonly FabricantesAutorizadosDal _fabricantesAutorizadosDAL;
        private readonly IntegracaoSapBll _integracaoSAPBLL;
        private readonly JsonBll _jsonBLL;
        private readonly ILoggerAdapter _logger;
        private readonly NFCe _nfce;
        private readonly NotaProcessoIncompletoBll _notaProcessoIncompletoBLL;
        private readonly UtilCommon _utilRetorno;
        /// <summary>
        /// Replaced by each method that talks to the server. ConsultaFechamento and
        /// ConsultaNfSintetico read its Tempo_Autenticacao and Tempo_Autorizacao in their finally
        /// blocks, using null-conditional access because validation may return before it is
        /// assigned on this call; it may then be null or left over from an earlier call.
        /// </summary>
        protected Infrastructure.Comunicacao comunicacao;
        /// <summary>
        /// Source of the xMotivo texts placed into returned objects. Exception messages elsewhere
        /// are built from a fresh Erros instance instead.
        /// </summary>
        protected Erros msgErros;

        /// <summary>
        /// ipAdress is only handed to the NFCe helper, which AgendarDownload and IntegrarCupom use
        /// for request validation and note consultation.
        /// </summary>
        public Mid(ClientCoreDBContext db, string ipAdress, ILoggerAdapter loggerAdapter)
        {
            _db = db;
            _logger = loggerAdapter;

            _notaProcessoIncompletoBLL = new NotaProcessoIncompletoBll(_db);
            _autorizacoesPendentesBLL = new AutorizacoesPendentesBll(_db);
            _emitBLL = new EmitBll(_db);
            _configuracoesBLL = new ConfiguracoesBll(_db);
            _emissorPrincipalBLL = new EmissorPrincipalBll(_db);
            _comunicacoesBLL = new ComunicacoesBll(_db);
            _jsonBLL = new JsonBll(_db);
            _autenticacaoBLL = new AutenticacaoBll(_db);
            _fabricantesAutorizadosDAL = new FabricantesAutorizadosDal(_db);
            _integracaoSAPBLL = new IntegracaoSapBll(_db);
            msgErros = new Erros();
            _nfce = new NFCe(_db, ipAdress, _logger);
            _utilRetorno = new UtilCommon(_db, _logger);
        }

        /// <summary>
        /// Filled in place by RetornaDadosComunicacao through ref before each ExecutaHttp, and kept
        /// between calls on the same instance. Each new Comunicacao is also constructed with it, so
        /// whatever an earlier call stored is visible to the next one.
        /// </summary>
        protected DadosAutorizacaoBll _dadosAutorizacao = new DadosAutorizacaoBll();

        /// <summary>
        /// Returns either an error text with null dates, or a null error with both parsed dates.
        /// Callers check the text first and only then use the dates. Dates must be exactly
        /// yyyy-MM-dd in invariant culture. The checks run in order (start, end, ordering, span,
        /// CNPJ), so only the first failure is reported.
        /// </summary>
        private static (string? errorMessage, DateTime? dataInicial, DateTime? dataFinal) ValidateDadosFechamento(string dataInicial, string dataFinal, string cnpj)
        {
            if (!DateTime.TryParseExact(dataInicial, "yyyy-MM-dd", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal, out var dataIni))
            {
                return ("Data Inicial inválida e/ou formato não aceito! (yyyy-mm-dd)", null, null);
            }

            if (!DateTime.TryParseExact(dataFinal, "yyyy-MM-dd", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal, out var dataFim))
            {
                return ("Data Final e/ou formato não aceito! (yyyy-mm-dd)", null, null);
            }

            // Equal dates pass; only a start strictly after the end is rejected.
            if (dataIni > dataFim)
            {
                return ("Data inicial não pode ser maior que a final!", null, null);
            }

            // The span limit applies only when the months differ. A range from day 1 to day 31 of
            // one month passes. A range from the 10th of one month to the 15th of the next is at
            // least 33 days and is rejected. A cross-month range of exactly 31 days still passes,
            // because the test is strictly greater and Days counts whole days.
            var totalDias = dataFim.Subtract(dataIni);
            if (dataIni.Month != dataFim.Month && totalDias.Days > 31)
            {
                return ("Periodo máximo de 31 dias (um mês)!", null, null);
            }

            // The CNPJ is checked last, so bad dates are reported before a missing CNPJ.
            if (string.IsNullOrEmpty(cnpj))
            {
                return ("CNPJ não informado!", null, null);
            }

            return (null, dataIni, dataFim);
        }


        /// <summary>
        /// True means no SAT work should be done. Either Sat.UtilizaSAT rejects this emitter and
        /// configuration, or the configured manufacturer is Fabricante.Desabilitado.
        /// </summary>
        private static bool ValidateFabricanteDesabilitado(DadosEmissor emissor, Configuracoes config)
        {
            if (!Sat.UtilizaSAT(emissor, config))
            {
                return true;
            }

            return config.fabricante == (int)Fabricante.Desabilitado;
        }

        /// <summary>
        /// Reads the six characters at positions 31 to 36 of the key as a number and adds
        /// increment. A null or empty key, or one of 37 characters or fewer, gives 0 without the
        /// increment. A slice that fails to parse leaves ultCfe at 0 but still adds increment, so
        /// increment 1 then returns 1. Example: a longer key whose slice is "000123" gives 123, or
        /// 124 with increment 1.
        /// </summary>
        private static long ValidateUltimoCfe(string keyCfe, int increment = 0)
        {
            if (string.IsNullOrEmpty(keyCfe) || keyCfe.Length <= 37)
            {
                return 0;
            }

            long.TryParse(keyCfe.AsSpan(31, 6), out var ultCfe);
            return ultCfe + increment;
        }

        /// <summary>
        /// Tries to associate the signature with the SAT device and logs the outcome. The returned
        /// RetornoSat carries the device reply, or the preset homologation message when the device
        /// is skipped. idFabricante is used only to name the manufacturer in the log text.
        /// </summary>
        private RetornoSat AssociarAssinaturaSAT(string cnpj, string signAC, string cnpjSoftwareHouse, byte idFabricante,
            int ambienteHomologacao, bool isEmuladorInativo)
        {
            // The preset values are what the caller gets when the
            // homologation-with-inactive-emulator shortcut below returns early.
            RetornoSat retornoSat = new RetornoSat
            {
                SignAC = signAC,
                CNPJ_Software_House = cnpjSoftwareHouse,
                mensagem = "ASSINATURA SAT ASSOCIADA - AMBIENTE DE HOMOLOGAÇÃO"
            };

            // Do not activate signature for disabled SAT in homologation mode
            if (ambienteHomologacao == 1 && isEmuladorInativo)
            {
                return retornoSat;
            }

            // The Sat helper reports through Utiliza_SAT, and the static
            // SatDeviceDriver.Initialized flag reports whether the driver is loaded. If either is
            // false, no device call is made and a communication message is returned instead. That
            // message names the SAT when it is in use and the Integrador otherwise.
            var sat = new Sat(_logger, "AssociarAssinatura_SAT", cnpj, _db);
            if (!sat.Utiliza_SAT || !SatDeviceDriver.Initialized)
            {
                retornoSat = sat.RetornaMensagemComunicacaoSAT("Não foi possível carregar DLL do " +
                                           (sat.Utiliza_SAT
                                               ? " SAT. Verifique se o Fabricante está configurado."
                                               : "Integrador"));
            }
            else
            {
                retornoSat = sat.AssociarAssinatura(cnpj);
            }

            string detalhes;
            // Only reply code "13000" is logged as a successful association. In that case the
            // caller's SignAC and software-house CNPJ are written back onto the reply so the
            // returned object carries them. Any other code returns the device reply as it came and
            // logs its code and message.
            if (retornoSat.EEEEE == "13000")
            {
                detalhes = $"Assinatura SAT do CNPJ {cnpj} associada ao aparelho do fabricante {(Fabricante)idFabricante}";
                retornoSat.SignAC = signAC;
                retornoSat.CNPJ_Software_House = cnpjSoftwareHouse;
            }
            else
            {
                detalhes = $"Assinatura SAT do CNPJ {cnpj} não associada ao aparelho do fabricante {(Fabricante)idFabricante} pelo seguinte erro: {retornoSat.EEEEE} - {retornoSat.mensagem}";
            }

            _logger.LogAsInformation("Retorno", detalhes);

            return retornoSat;
        }

        /// <summary>
        /// Adds local NFC-e contingency counts to the server's per-series rows, changing the list
        /// in place. Each (status, series) group adds its count to the first row with that series;
        /// if none exists, it appends a new row with only Contingencia set. A series with two
        /// statuses therefore adds to the same row twice, once per group.
        /// </summary>
        private void BuscaContingenciaClient(ref IList<DadosConsultaNf> notas, DateTime dataIni, DateTime dataFim, DadosConsultaNf dadosConsulta)
        {
            // Moves the end to 23:59:59 of its day, so rows stamped during the final day fall
            // inside the range.
            var ts = new TimeSpan(23, 59, 59);
            dataFim = dataFim.Date + ts;

            // The local query is filtered by the same CNPJ, series and number range the caller
            // sent to the server, so both sides count the same notes.
            var autorizacoes = _autorizacoesPendentesBLL
                .GetContingenciaNFSintetico((int)TipoProduto.NFCe, dadosConsulta.CNPJ, dadosConsulta.Serie, dataIni, dataFim, dadosConsulta.NfNumeroInicial, dadosConsulta.NfNumeroFinal)
                .GroupBy(t => new { t.Lx_status, t.serie })
                .OrderBy(g => g.Key.serie)
                .ThenBy(g => g.Key.Lx_status)
                .Select(g => new { g.Key.Lx_status, g.Key.serie, total = g.Count() }).ToList();
            foreach (var g in autorizacoes)
            {
                var existe = false;
                for (var i = 0; i < notas.Count; i++)
                {
                    if (!g.serie.Equals(notas[i].Serie))
                    {
                        continue;
                    }

                    notas[i].Contingencia += g.total;
                    existe = true;
                    break;
                }

                if (existe)
                {
                    continue;
                }

                // New rows copy CNPJ and dates from the request and say "Ok". Their other counters
                // start at their defaults before the totals loop below.
                var contingencia = new DadosConsultaNf
                {
                    CNPJ = dadosConsulta.CNPJ,
                    Produto = (int)TipoProduto.NFCe,
                    DataInicial = dadosConsulta.DataInicial,
                    DataFinal = dadosConsulta.DataFinal,
                    Serie = g.serie,
                    Contingencia = g.total,
                    Mensagem = "Ok"
                };
                notas.Add(contingencia);
            }

            // Recomputes totals for every row, including rows the server sent. TotalEmitidas sums
            // all seven counters first, then contingency is folded into Autorizadas. Example:
            // Autorizadas 10, Canceladas 2, Contingencia 3 and the rest 0 give TotalEmitidas 15,
            // Autorizadas 13 and TotalAutorizadas 13. Summing after the fold would count
            // contingency twice.
            for (var i = 0; i < notas.Count; i++)
            {
                notas[i].TotalEmitidas = notas[i].Autorizadas + notas[i].Canceladas + notas[i].Rejeitadas + notas[i].Denegadas + notas[i].Contingencia + notas[i].Inutilizadas + notas[i].Pendentes;
                notas[i].Autorizadas += notas[i].Contingencia;
                notas[i].TotalAutorizadas = notas[i].Autorizadas;
            }
        }

        /// <summary>
        /// Merges the emitter's local CF-e contingency rows into the closing rows, in place and per
        /// series. Pending or sending authorizations raise Autorizadas; pending or sending
        /// cancellations raise Canceladas.
        /// </summary>
        private void BuscaSatClient(ref IList<DadosConsultaFechamento> notas, DateTime dataIni, DateTime dataFim,
            DadosConsultaFechamento dadosConsulta)
        {
            var ts = new TimeSpan(23, 59, 59);
            dataFim = dataFim.Date + ts;
            // Finds the emitter id by exact CNPJ. If no emitter matches, FirstOrDefault yields
            // null and reading Id_emit throws, which ConsultaFechamento's catch turns into a
            // message row.
            var idEmit = _emitBLL.GetEmissores().FirstOrDefault(f => f.CNPJ == dadosConsulta.CNPJ).Id_emit;
            // The four statuses are copied into int locals so the query filter compares plain
            // integers against Lx_status.
            int iPendente = (int)StatusContingencia.AExecutar;
            int iEnviando = (int)StatusContingencia.EnviandoManual;
            int iPendente_Cancelamento = (int)StatusContingencia.PendenteCancelamento;
            int iEnviando_Cancelamento = (int)StatusContingencia.EnviandoCancelamento;
            var query = _autorizacoesPendentesBLL.QueryContingenciaOff((int)TipoProduto.CFe)
                .Where(f => f.Id_emit == idEmit && f.data >= dataIni && f.data <= dataFim &&
                            (f.Lx_status == iPendente || f.Lx_status == iEnviando || f.Lx_status == iPendente_Cancelamento || f.Lx_status == iEnviando_Cancelamento));
            // An empty Serie leaves all series in the query.
            if (!string.IsNullOrEmpty(dadosConsulta.Serie))
            {
                query = query.Where(f => f.serie == dadosConsulta.Serie);
            }

            // Materialized once, so the authorization and cancellation groupings below both work
            // on the same rows in memory.
            var pendentes = query.ToList();

            // Groups by status and series. A series with both pending and sending rows yields two
            // groups, and both add to the same row.
            var autorizacoes = pendentes.Where(t => t.Lx_status == (int)StatusContingencia.AExecutar || t.Lx_status == (int)StatusContingencia.EnviandoManual)
                .GroupBy(t => new { t.Lx_status, t.serie })
                .OrderBy(g => g.Key.serie)
                .ThenBy(g => g.Key.Lx_status)
                .Select(g => new { g.Key.Lx_status, g.Key.serie, total = g.Count() }).ToList();

            var cancelamentos = pendentes.Where(t => t.Lx_status == (int)StatusContingencia.PendenteCancelamento || t.Lx_status == (int)StatusContingencia.EnviandoCancelamento)
                .GroupBy(t => new { t.Lx_status, t.serie })
                .OrderBy(g => g.Key.serie)
                .ThenBy(g => g.Key.Lx_status)
                .Select(g => new { g.Key.Lx_status, g.Key.serie, total = g.Count() }).ToList();

            // Same merge rule as in BuscaContingenciaClient: each group adds to the first row with
            // its series, or appends a new row.
            foreach (var g in autorizacoes)
            {
                var existe = false;
                for (var i = 0; i < notas.Count; i++)
                {
                    if (!g.serie.Equals(notas[i].Serie))
                    {
                        continue;
                    }

                    notas[i].Autorizadas += g.total;
                    existe = true;
                    break;
                }

                if (existe)
                {
                    continue;
                }

                // A row created here holds only authorizations; Canceladas is 0 until a
                // cancellation group for the same series adds to it below.
                var autorizada = new DadosConsultaFechamento
                {
                    CNPJ = dadosConsulta.CNPJ,
                    DataInicial = dadosConsulta.DataInicial,
                    DataFinal = dadosConsulta.DataFinal,
                    Serie = g.serie,
                    Autorizadas = g.total,
                    Canceladas = 0,
                    Mensagem = "Ok"
                };

                notas.Add(autorizada);
            }

            // Cancellation groups run after the authorization groups. A series first seen among
            // authorizations already has a row here, and its cancellations are added to that row.
            foreach (var g in cancelamentos)
            {
                var existe = false;
                for (var i = 0; i < notas.Count; i++)
                {
                    if (!g.serie.Equals(notas[i].Serie))
                    {
                        continue;
                    }

                    notas[i].Canceladas += g.total;
                    existe = true;
                    break;
                }

                if (existe)
                {
                    continue;
                }

                var canceladas = new DadosConsultaFechamento
                {
                    CNPJ = dadosConsulta.CNPJ,
                    DataInicial = dadosConsulta.DataInicial,
                    DataFinal = dadosConsulta.DataFinal,
                    Serie = g.serie,
                    Autorizadas = 0,
                    Canceladas = g.total,
                    Mensagem = "Ok"
                };
                notas.Add(canceladas);
            }
        }

        /// <summary>
        /// Asks the server to generate a signature, stores it on the emitter and then associates it
        /// with the device. A non-null result from RetornaDadosComunicacao means no usable
        /// communication data; here that is raised as an exception rather than returned.
        /// </summary>
        private RetornoSat GerarAssinaturaSatMid(BMD.Emit emit, DadosEmissor dadosEmissor,
            Configuracoes configuracoes, bool isEmuladorInativo)
        {
            comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
            var retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                _logger.LogAsInformation("Retorno", retorno);
                throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.RemoteURLNull));
            }

            var response = comunicacao.ExecutaHttp(TipoHttp.Get, "api/MIDWebApi/GerarAssinaturaSAT",
                $"?cnpj={emit.CNPJ}&cnpjSoftwareHouse={dadosEmissor.CNPJ_Software_House}");
            // Only a non-empty reply updates the emitter. SignAC and the software-house CNPJ are
            // copied into dadosEmissor, which is serialized back into emit with AssCFe set to 1
            // and saved. On an empty reply, the association below still runs with the values
            // dadosEmissor already had.
            if (!string.IsNullOrEmpty(response))
            {
                var resultado = response.Deserialize<DadosEmissor>();
                dadosEmissor.SignAC = resultado.SignAC;
                dadosEmissor.CNPJ_Software_House = resultado.CNPJ_Software_House;
                emit.dadosEmissor = dadosEmissor.Serialize();
                emit.AssCFe = 1;
                _emitBLL.UpdateEmissor(emit);
            }

            return AssociarAssinaturaSAT(emit.CNPJ, dadosEmissor.SignAC, dadosEmissor.CNPJ_Software_House,
                configuracoes.fabricante, dadosEmissor.Ambiente_Homologacao, isEmuladorInativo);
        }

        /// <summary>
        /// Replaces dadosEmissor and emit, through ref, with the emitter registered under the SAT
        /// model's homologation CNPJ. This happens only in homologation with a real manufacturer
        /// configured, and only when that CNPJ is set and differs from the main emitter's.
        /// Otherwise both arguments are left unchanged.
        /// </summary>
        private void GetDadosEmissorHml(ref DadosEmissor dadosEmissor, ref BMD.Emit emit, Configuracoes configuracoes,
           Client.BMD.EmissorPrincipal emissorPrincipal)
        {
            // Não utiliza Hml
            if (dadosEmissor.Ambiente != (int)Ambiente.Homologacao)
            {
                return;
            }

            // Utiliza Emulador
            if (configuracoes.fabricante == (int)Fabricante.Desabilitado)
            {
                return;
            }

            // The homologation CNPJ comes from the SAT model configured in
            // Configuracoes.modeloSAT.
            var cnpjEmissorHml = new ModeloSatBll(_db).Get(configuracoes.modeloSAT).CNPJ_Fabricante_Homol;
            // Trata Fabricantes de SAT 
            if (!string.IsNullOrEmpty(cnpjEmissorHml) && cnpjEmissorHml != emissorPrincipal.CNPJ)
            {
                var emissorHom = _emitBLL.GetEmitByCNPJ(cnpjEmissorHml);
                dadosEmissor = emissorHom.dadosEmissor.Deserialize<DadosEmissor>();
                emit = emissorHom;
            }
        }

        /// <summary>
        /// Used for the early exits of GerarAssinaturaSAT; the returned RetornoSat has only its
        /// message set.
        /// </summary>
        private RetornoSat LogAndReturnSatMessage(string message)
        {
            _logger.LogAsInformation(message);
            return new RetornoSat { mensagem = message };
        }

        /// <summary>
        /// Validates a download-scheduling request and forwards it to the server. The first tuple
        /// item holds the server's result, or an error in Mensagem. The second item is empty,
        /// except when the NFCe helper sets CarregarNovoEmissor during ValidateRequestData; that
        /// text is then returned with an empty result so the caller can act on it.
        /// </summary>
        public (DadosAgendamentoDownloadXml, string) AgendarDownload(DadosAgendamentoDownloadXml DadosAgendamentoDownloadXml)
        {
            _logger.LogAsInformation("DadosAgendamentoDownloadXml", DadosAgendamentoDownloadXml);
            var retorno = new DadosAgendamentoDownloadXml();
            try
            {
                // The null check sits inside the try, but the log call above it already runs with
                // the null request.
                if (DadosAgendamentoDownloadXml is null)
                {
                    retorno.Mensagem = msgErros.RetornaErro(CodigosErro.InvalidArgument).xMotivo;
                    return (retorno, string.Empty);
                }

                // The parsed dates only gate the request; the original strings are what get
                // serialized and sent. TryParse here accepts any invariant format, unlike the
                // strict yyyy-MM-dd of the closing reports, and no range limit applies.
                if (!DateTime.TryParse(DadosAgendamentoDownloadXml.DataInicial, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var dataIni))
                {
                    retorno.Mensagem = "Data Inicial não informada/inválida!";
                    return (retorno, string.Empty);
                }

                if (!DateTime.TryParse(DadosAgendamentoDownloadXml.DataFinal, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var dataFim))
                {
                    retorno.Mensagem = "Data Final não informada/inválida!";
                    return (retorno, string.Empty);
                }

                // Each missing field is reported alone, in the order CNPJ, product id, then
                // e-mail.
                if (string.IsNullOrEmpty(DadosAgendamentoDownloadXml.CNPJ))
                {
                    retorno.Mensagem = "CNPJ não informado!";
                    return (retorno, string.Empty);
                }

                // An IdProduto of 0 is treated as not informed.
                if (DadosAgendamentoDownloadXml.IdProduto == 0)
                {
                    retorno.Mensagem = "Id do Produto não informado!";
                    return (retorno, string.Empty);
                }
                
                if (string.IsNullOrEmpty(DadosAgendamentoDownloadXml.Email))
                {
                    retorno.Mensagem = "E-mail não informado!";
                    return (retorno, string.Empty);
                }

                // A fresh DataAutorizacaoBll is passed by ref to validation. It is separate from
                // the _dadosAutorizacao field that the communication step below fills.
                var dadosAutorizacao = new DataAutorizacaoBll();
                _nfce.ValidateRequestData(DadosAgendamentoDownloadXml, ref dadosAutorizacao, DadosAgendamentoDownloadXml.CNPJ);
                if(!string.IsNullOrWhiteSpace(_nfce.CarregarNovoEmissor))
                {
                    return (retorno, _nfce.CarregarNovoEmissor);
                }

                // If no emitter has the CNPJ, the dereference throws and the catch returns a
                // generic error message.
                var emissor = _emitBLL.GetEmitByCNPJ(DadosAgendamentoDownloadXml.CNPJ).dadosEmissor
                    .Deserialize<DadosEmissor>();

                // An inactive emitter stops the request with its inactivation reason as the
                // message.
                if (emissor.Inativo == 1)
                {
                    retorno.Mensagem = emissor.MotivoInativacao;
                    return (retorno, string.Empty);
                }

                // Dados de comunicação 
                comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
                var retornoComunicao = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                if (retornoComunicao != null)
                {
                    retorno.Mensagem = msgErros.RetornaErro(CodigosErro.RemoteURLNull).xMotivo;
                    return (retorno, string.Empty);
                }

                // The server reply replaces the whole result, so any message the caller sees from
                // here on comes from the server.
                var response = comunicacao.ExecutaHttp(TipoHttp.Post,
                   "api/MIDWebApi/AgendarDownload", DadosAgendamentoDownloadXml.Serialize());
                var resultado = response.Deserialize<DadosAgendamentoDownloadXml>();
                _logger.LogAsInformation("Retorno", resultado);

                return (resultado, string.Empty);
            }
            catch (Exception ex)
            {
                // Any failure, including a reply that does not deserialize, becomes an Error
                // message with the exception text and an empty second item.
                _logger.LogAsError(ex, "Erro inesperado");
                retorno.Mensagem = msgErros.RetornaErro(CodigosErro.Error, ex.Message).xMotivo;
                return (retorno, string.Empty);
            }
        }

        /// <summary>
        /// Sets session persistence for each listed manufacturer. Every id is first checked against
        /// the authorized list, and no update runs if any id is unknown. Unknown ids produce code
        /// "08099" with the ids joined by commas; success returns "08000".
        /// </summary>
        public RetornoSat Ativa_PersistenciaSessao(ConfiguracoesPdv configuracoesPdv)
        {
            _logger.LogAsInformation("Configuracoes_PDV", configuracoesPdv);

            RetornoSat retornoSat = new RetornoSat();

            StringBuilder invalidos = new StringBuilder();
            var fabricantes = configuracoesPdv.Fabricantes_AutorizadosList.Select(dto => dto.Fabricante);
            foreach (var fabricante in fabricantes)
            {
                // GetAll is called once per listed manufacturer rather than once for the whole
                // list.
                var fa = _fabricantesAutorizadosDAL.GetAll()
                    .FirstOrDefault(f => f.Id_fabricante == fabricante);
                if (fa == null)
                {
                    if (invalidos.Length != 0)
                    {
                        invalidos.Append(',');
                    }

                    invalidos.Append(fabricante);
                }
            }

            // A comma means more than one unknown id, which switches the text to plural. Ids 5 and
            // 7 give "Fabricantes inválidos 5,7"; a single id 5 gives "Fabricante inválido 5".
            if (invalidos.Length != 0)
            {
                retornoSat.EEEEE = "08099";
                retornoSat.mensagem = "Fabricante" + (invalidos.ToString().Contains(',') ? "s" : "") + " inválido" +
                                      (invalidos.ToString().Contains(',') ? "s" : "") + " " + invalidos;
            }
            else
            {
                foreach (var dto in configuracoesPdv.Fabricantes_AutorizadosList)
                {
                    var fa = _fabricantesAutorizadosDAL.GetAll()
                        .FirstOrDefault(f => f.Id_fabricante == dto.Fabricante);
                    // Every id was found in the first pass, so this lookup returns a row. Session
                    // is reset to 0 together with the new flag.
                    fa.usa_persistencia_sessao = dto.PersistenciaSessao;
                    fa.Session = 0;
                    _fabricantesAutorizadosDAL.Update(fa);
                }

                retornoSat.EEEEE = "08000";
                retornoSat.mensagem = "Solicitação efetuada com sucesso";
            }

            _logger.LogAsInformation("Retorno", retornoSat);
            return retornoSat;
        }

        /// <summary>
        /// Applies one persistence flag to every authorized manufacturer and resets each Session to
        /// 0, with no validation and no return value.
        /// </summary>
        public void Ativa_PersistenciaSessaoTela(PersistenciaSessao persistenciaSessao)
        {
            _logger.LogAsInformation("PersistenciaSessao", persistenciaSessao);
            var fabricantes = _fabricantesAutorizadosDAL.GetAll().ToList();
            foreach (var fabricante in fabricantes)
            {
                fabricante.usa_persistencia_sessao = persistenciaSessao.Persistencia_Sessao;
                fabricante.Session = 0;
                _fabricantesAutorizadosDAL.Update(fabricante);
            }
        }

        /// <summary>
        /// Reads the SAT's operational status, derives the current CF-e number and series, posts
        /// them to the server and returns the server's StatusSat. Configuration and emitter are
        /// loaded before the try, so a failure there throws without the timing log. After that,
        /// every exit, early or not, is logged by the finally block.
        /// </summary>
        public StatusSat Comunica_BelviTia_Central()
        {
            var timer = DateTime.Now;
            StatusSat retornoStatus = new StatusSat();
            Configuracoes confi = _configuracoesBLL.GetConfiguracoes();
            BMD.EmissorPrincipal emissorPrincipal = _emissorPrincipalBLL.GetEmissorPrincipal();
            DadosEmissor _dadosEmissor = _emitBLL.GetEmitByCNPJ(emissorPrincipal.CNPJ).dadosEmissor.Deserialize<DadosEmissor>();
            try
            {
                // When sales are configured as TipoSolicitacaoVenda.Produto, no SAT work is done
                // and an empty message is returned.
                if (confi.utilizaSAT == (int)TipoSolicitacaoVenda.Produto)
                {
                    retornoStatus.Mensagem_Retorno = "";
                    return retornoStatus;
                }

                // No SAT in use, or a disabled manufacturer, ends the call before any device
                // access.
                if (ValidateFabricanteDesabilitado(_dadosEmissor, confi))
                {
                    retornoStatus.Mensagem_Retorno = "Não existe SAT Configurado";
                    return retornoStatus;
                }

                // An inactive main emitter returns its inactivation reason.
                if (_dadosEmissor.Inativo == 1)
                {
                    retornoStatus.Mensagem_Retorno = _dadosEmissor.MotivoInativacao;
                    return retornoStatus;
                }

                // Without a stored communication record, there would be nowhere to post the
                // status.
                if (_comunicacoesBLL.GetLastComunicacao() == null)
                {
                    retornoStatus.Mensagem_Retorno = new Erros().RetornaDescErro(CodigosErro.RemoteURLNull);
                    return retornoStatus;
                }

                // Stops if a SAT operation is already running, putting the current time in the
                // message.
                if (_jsonBLL.Verifica_SAT_Processando())
                {
                    retornoStatus.Mensagem_Retorno = $"SAT em processamento neste momento: {DateTime.Now:HH:mm:sszzz} - Operação cancelada";
                    return retornoStatus;
                }

                // If the driver is not loaded or SAT is not in use, the call returns a message
                // instead of touching the device.
                var sat = new Sat(_logger, "Comnica_BelviTia_Central ConsultarStatusOperacional", "", _db);
                if (!sat.Utiliza_SAT || !SatDeviceDriver.Initialized)
                {
                    _logger.LogAsInformation("Não foi possível carregar a DLL do Fabricante.");
                    retornoStatus.Mensagem_Retorno = "Não foi possível carregar a DLL do Fabricante.";
                    return retornoStatus;
                }

                // The reply is handled three ways: null returns the status empty, any code other
                // than "10000" returns the device message, and only "10000" continues.
                var retSat = sat.ConsultarStatusOperacional(confi.codigoAtivacaoSAT);
                if (retSat == null)
                {
                    _logger.LogAsInformation("Não houve retorno do SAT");
                    return retornoStatus;
                }

                if (retSat.EEEEE != "10000")
                {
                    retornoStatus.Mensagem_Retorno = retSat.mensagem;
                    return retornoStatus;
                }

                // Prefers the number in LISTA_INICIAL as it is. Only when that gives 0 is
                // ULTIMO_CFE_SAT used, plus 1. Example: an empty LISTA_INICIAL and a
                // ULTIMO_CFE_SAT slice of "000041" yield 42.
                var cfeSat = ValidateUltimoCfe(retSat.LISTA_INICIAL);
                if (cfeSat == 0)
                {
                    cfeSat = ValidateUltimoCfe(retSat.ULTIMO_CFE_SAT, 1);
                }

                // Zero means neither key held a usable number, so nothing is sent.
                if (cfeSat <= 0)
                {
                    retornoStatus.Mensagem_Retorno = "Não foi encontrado número válido";
                    return retornoStatus;
                }

                var cnpjEmissor = emissorPrincipal.CNPJ;
                // In homologation, the CNPJ sent is the SAT model's homologation CNPJ instead of
                // the main emitter's.
                if (_dadosEmissor.Ambiente_Homologacao == 1)
                {
                    var _dadosEmissor_Mod = new ModeloSatBll(_db).Get(confi.modeloSAT);
                    cnpjEmissor = _dadosEmissor_Mod.CNPJ_Fabricante_Homol;
                }

                retornoStatus.Ultimo_CFe = cfeSat;
                retornoStatus.Serie_SAT = retSat.NSERIE;
                retornoStatus.CNPJ_Emissor = cnpjEmissor;
                _logger.LogAsInformation("Status", retornoStatus);

                // The server reply overwrites retornoStatus, so the caller and the finally log
                // both see the server's version.
                comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
                var retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                var xRetorno = comunicacao.ExecutaHttp(TipoHttp.Post, "api/NFCWebApi/Atualiza_Status_CFe",
                    retornoStatus.Serialize());
                retornoStatus = xRetorno.Deserialize<StatusSat>();

                return retornoStatus;
            }
            finally
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer), retornoStatus);
            }
        }

        /// <summary>
        /// Returns the server's per-series closing totals for a CNPJ and date range, with local
        /// CF-e contingency counts merged in. Validation and communication errors come back as a
        /// single row whose Mensagem holds the reason.
        /// </summary>
        public IList<DadosConsultaFechamento> ConsultaFechamento(DadosConsultaFechamento dadosConsulta)
        {
            var timer = DateTime.Now;
            // Declared as IList so it can be replaced by the deserialized server list and then
            // passed by ref to BuscaSatClient.
            IList<DadosConsultaFechamento> ret = new List<DadosConsultaFechamento>();
            _logger.LogAsInformation("DadosConsultaFechamento", dadosConsulta);
            if (dadosConsulta is null)
            {
                ret.Add(new DadosConsultaFechamento
                {
                    Mensagem = msgErros.RetornaErro(CodigosErro.InvalidArgument).xMotivo
                });
                return ret;
            }

            // Dates default to MinValue when validation fails, but they are used only after the
            // error check passes.
            var (errorMessage, dataI, dataF) = ValidateDadosFechamento(dadosConsulta.DataInicial, dadosConsulta.DataFinal, dadosConsulta.CNPJ);
            var dataIni = dataI.GetValueOrDefault();
            var dataFim = dataF.GetValueOrDefault();
            if (!string.IsNullOrEmpty(errorMessage))
            {
                ret.Add(new DadosConsultaFechamento
                {
                    Mensagem = errorMessage
                });
                return ret;
            }

            try
            {
                // Dados de comunicação 
                comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
                // A non-null result means the communication data could not be loaded; it is
                // reported as a row rather than thrown.
                var retornoComunicao = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                if (retornoComunicao != null)
                {
                    ret.Add(new DadosConsultaFechamento
                    {
                        Mensagem = "URL de comunicação não encontrada!"
                    });
                    return ret;
                }

                var response = comunicacao.ExecutaHttp(TipoHttp.Post,
                    "api/MIDWebApi/ConsultaFechamento", dadosConsulta.Serialize());
                // The server list replaces ret, and the local merge then changes that same list.
                ret = response.Deserialize<IList<DadosConsultaFechamento>>();

                // Realiza busca em SAT_Autorizacoes_Pendentes
                BuscaSatClient(ref ret, dataIni, dataFim, dadosConsulta);

                return ret;
            }
            catch (Exception ex)
            {
                // If the failure happens after the server reply, ret is already the deserialized
                // list and the error row is appended to it.
                _logger.LogAsError(ex, "Erro inesperado");
                ret.Add(new DadosConsultaFechamento
                {
                    Mensagem = ex.Message
                });
                return ret;
            }
            finally
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer,
                    comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), ret);
            }
        }

        /// <summary>
        /// Queries the server for a GTIN. The query string is ?GTIN=..&amp;CNPJ=.., with
        /// &amp;VersaoSchema=.. appended only when given: GTIN 123, CNPJ "1" and schema "2" give
        /// ?GTIN=123&amp;CNPJ=1&amp;VersaoSchema=2. Any exception, including a missing
        /// communication record, returns cStat "M0089" with a generic message.
        /// </summary>
        public RetornoConsultaGtin ConsultaGTIN(long GTIN, string CNPJ, string VersaoSchema)
        {
            try
            {
                var query = $"?GTIN={GTIN}&CNPJ={CNPJ}";
                if (!string.IsNullOrEmpty(VersaoSchema))
                {
                    query += "&VersaoSchema=" + VersaoSchema;
                }

                // This method gates on the stored communication record rather than on the result
                // of RetornaDadosComunicacao.
                if (_comunicacoesBLL.GetLastComunicacao() == null)
                {
                    throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.RemoteURLNull));
                }

                // Dados de comunicação 
                comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
                comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                var path = "api/MIDWebApi/ConsultaGTIN";
                var response = comunicacao.ExecutaHttp(TipoHttp.Get, path, query);
                return response.Deserialize<RetornoConsultaGtin>();
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                return new RetornoConsultaGtin
                {
                    cStat = "M0089",
                    xMotivo = "Problemas de comunicação: Erro interno."
                };
            }
        }

        /// <summary>
        /// Same flow as ConsultaFechamento, but for NFC-e summaries. Server rows for the range are
        /// merged with local contingency authorizations by BuscaContingenciaClient, which also
        /// recomputes each row's totals.
        /// </summary>
        public IList<DadosConsultaNf> ConsultaNfSintetico(DadosConsultaNf dadosConsulta)
        {
            var timer = DateTime.Now;
            _logger.LogAsInformation("DadosConsultaNf", dadosConsulta);
            IList<DadosConsultaNf> ret = new List<DadosConsultaNf>();
            if (dadosConsulta is null)
            {
                ret.Add(new DadosConsultaNf
                {
                    Mensagem = msgErros.RetornaErro(CodigosErro.InvalidArgument).xMotivo
                });
                return ret;
            }

            var (errorMessage, dataI, dataF) = ValidateDadosFechamento(dadosConsulta.DataInicial, dadosConsulta.DataFinal, dadosConsulta.CNPJ);
            var dataIni = dataI.GetValueOrDefault();
            var dataFim = dataF.GetValueOrDefault();
            if (!string.IsNullOrEmpty(errorMessage))
            {
                ret.Add(new DadosConsultaNf
                {
                    Mensagem = errorMessage
                });
                return ret;
            }

            try
            {
                // Dados de comunicação
                comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
                // As in ConsultaFechamento, missing communication data comes back as a message row
                // rather than an exception.
                var retornoComunicao = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                if (retornoComunicao != null)
                {
                    ret.Add(new DadosConsultaNf
                    {
                        Mensagem = "URL de comunicação não encontrada!"
                    });
                    return ret;
                }

                var response = comunicacao.ExecutaHttp(TipoHttp.Post,
                    "api/MIDWebApi/ConsultaNfSintetico", dadosConsulta.Serialize());
                ret = response.Deserialize<IList<DadosConsultaNf>>();

                // Realiza busca em SAT_Autorizacoes_Pendentes
                BuscaContingenciaClient(ref ret, dataIni, dataFim, dadosConsulta);

                return ret;
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                ret.Add(new DadosConsultaNf
                {
                    Mensagem = ex.Message
                });
                return ret;
            }
            finally
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer,
                    comunicacao?.Tempo_Autenticacao, comunicacao?.Tempo_Autorizacao), ret);
            }
        }

        /// <summary>
        /// Forwards the request to the server after checking that the emitter exists, has data and
        /// is active. Nothing here is caught: check failures are thrown as
        /// InvalidOperationException, and errors from communication or deserialization propagate to
        /// the caller.
        /// </summary>
        public RetornoNotasCanceladasInutilizadas ConsultaNotasInutilizadasCanceladas(DadosConsultaCanceladaInutilizada dados)
        {
            // A missing emitter and an emitter with no stored data both fail with the same
            // message.
            var emit = _emitBLL.GetEmitByCNPJ(dados.cnpj);
            if (emit?.dadosEmissor == null)
            {
                throw new InvalidOperationException("Não existe dados do emissor");
            }

            var emitDecod = emit.dadosEmissor.Deserialize<DadosEmissor>();
            // The inactivation reason becomes the exception message.
            if (emitDecod.Inativo == 1)
            {
                throw new InvalidOperationException(emitDecod.MotivoInativacao);
            }

            // Dados de comunicação 
            comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
            // Missing communication data is thrown, not returned.
            var retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.RemoteURLNull));
            }

            var json = dados.Serialize();
            var response = comunicacao.ExecutaHttp(TipoHttp.Post,
                "api/MIDWebApi/ConsultaNotasInutilizadasCanceladas", json);
            return response.Deserialize<RetornoNotasCanceladasInutilizadas>();
        }

        /// <summary>
        /// Same checks and flow as ConsultaNotasInutilizadasCanceladas, against the
        /// ConsultaNotasRange route.
        /// </summary>
        public RetornoNotasRangeStatus ConsultaNotasRange(DadosConsultaRange dados)
        {
            var emit = _emitBLL.GetEmitByCNPJ(dados.cnpj);
            if (emit?.dadosEmissor == null)
            {
                throw new InvalidOperationException("Não existe dados do emissor");
            }

            var emitDecod = emit.dadosEmissor.Deserialize<DadosEmissor>();
            if (emitDecod.Inativo == 1)
            {
                throw new InvalidOperationException(emitDecod.MotivoInativacao);
            }

            // Dados de comunicação 
            comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
            var retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.RemoteURLNull));
            }

            var json = dados.Serialize();
            var response = comunicacao.ExecutaHttp(TipoHttp.Post,
                "api/MIDWebApi/ConsultaNotasRange", json);
            return response.Deserialize<RetornoNotasRangeStatus>();
        }

        /// <summary>
        /// Lists locally recorded incomplete-process notes in a date range and labels each one by
        /// combining its own status with any matching pending authorization. It is answered from
        /// the database alone, with no server call. Errors come back as one row with cStat "XXX".
        /// </summary>
        public IList<DadosConsultaProcessoIncompleto> ConsultaProcessoIncompleto(FiltroConsultaProcessoIncompleto dadosConsulta)
        {
            var timer = DateTime.Now;
            IList<DadosConsultaProcessoIncompleto> ret = new List<DadosConsultaProcessoIncompleto>();
            _logger.LogAsInformation("FiltroConsultaProcessoIncompleto", dadosConsulta);
            if (dadosConsulta is null)
            {
                ret.Add(new DadosConsultaProcessoIncompleto
                {
                    cStat = "XXX",
                    xMotivo = msgErros.RetornaErro(CodigosErro.InvalidArgument).xMotivo
                });
                return ret;
            }

            // A failed TryParse leaves the date at DateTime.MinValue, which the check below
            // catches. These dates accept any invariant format, and no span limit applies.
            DateTime.TryParse(dadosConsulta.DataInicial, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var dataIni);
            DateTime.TryParse(dadosConsulta.DataFinal, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var dataFim);
            if (dataIni == DateTime.MinValue || dataFim == DateTime.MinValue)
            {
                ret.Add(new DadosConsultaProcessoIncompleto
                {
                    cStat = "XXX",
                    xMotivo = "Data inicial/final inválida!"
                });
                return ret;
            }

            // The end is moved to 23:59:59 before comparing, so a start and end on the same day
            // pass and cover the whole day.
            var ts = new TimeSpan(23, 59, 59);
            dataFim = dataFim.Date + ts;
            if (dataIni > dataFim)
            {
                ret.Add(new DadosConsultaProcessoIncompleto
                {
                    cStat = "XXX",
                    xMotivo = "Data inicial não pode ser maior que a final!"
                });
                return ret;
            }

            try
            {

                // Filters by date only, so notes of every emitter and CNPJ in the range are
                // returned.
                var notas = _notaProcessoIncompletoBLL.GetQuery()
                    .Where(t => t.data >= dataIni && t.data <= dataFim).ToList();

                foreach (var item in notas)
                {
                    var nota = new DadosConsultaProcessoIncompleto
                    {
                        CNPJ = item.Cnpj,
                        Data = item.data.ToString("yyyy-MM-dd HH:mm:ss"),
                        NrNota = item.numeroNota,
                        Serie = item.serie
                    };

                    // First label from the note's own status: both the awaiting status and
                    // RecuperaCupomObterDanfe show as awaiting processing. Any other status leaves
                    // Status unset for now.
                    if (item.lx_status_nota.Equals((int)StatusNotaProcessoIncompleto.CupomAguardandoProcessamento) ||
                        item.lx_status_nota.Equals((int)StatusNotaProcessoIncompleto.RecuperaCupomObterDanfe))
                    {
                        nota.Status = StatusNotaProcessoIncompleto.CupomAguardandoProcessamento.ToString();
                    }

                    // One query per note looks for a pending authorization with the same emitter,
                    // number and series. When one is found, it decides the label and overrides the
                    // one set above.
                    var autorizacao = _autorizacoesPendentesBLL.GetQuery()
                        .FirstOrDefault(t => t.Id_emit == item.id_emit
                                          && t.numeroNota == item.numeroNota
                                          && t.serie == item.serie);
                    if (autorizacao != null)
                    {
                        RetornoPadrao retornoErro = null;
                        // The stored reply is parsed only when present. Its cStat, xMotivo,
                        // dhRetorno and nProt are copied only for the processed label.
                        if (!string.IsNullOrEmpty(autorizacao.retorno))
                        {
                            retornoErro = autorizacao.retorno.Deserialize<RetornoPadrao>();
                        }

                        // Processado_COM_ERRO and EnviandoCancelamento both count as processed;
                        // every other authorization status counts as awaiting.
                        if (autorizacao.Lx_status.Equals((int)StatusContingencia.Processado_COM_ERRO) ||
                            autorizacao.Lx_status.Equals((int)StatusContingencia.EnviandoCancelamento))
                        {
                            nota.Status = StatusNotaProcessoIncompleto.CupomProcessado.ToString();
                            if (retornoErro != null)
                            {
                                nota.cStat = retornoErro.cStat;
                                nota.xMotivo = retornoErro.xMotivo;
                                nota.dhRetorno = retornoErro.dhRetorno;
                                nota.nProt = retornoErro.nProt;
                            }
                        }
                        else
                        {
                            nota.Status = StatusNotaProcessoIncompleto.CupomAguardandoProcessamento.ToString();
                        }
                    }
                    else
                    {
                        // Without an authorization, a note already marked CupomProcessado is
                        // reported with cStat "XXX" and a hint to consult the cloud. Other notes
                        // keep the label chosen above, which may be none.
                        if (item.lx_status_nota.Equals((int)StatusNotaProcessoIncompleto.CupomProcessado))
                        {
                            nota.Status = StatusNotaProcessoIncompleto.CupomProcessado.ToString();
                            nota.cStat = "XXX";
                            nota.xMotivo = "Nota já processada. Favor realizar uma consulta a Nuvem";
                        }
                    }

                    // Every note in the range gets a row, whether or not a label was set.
                    ret.Add(nota);

                }
                return ret;
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                ret.Add(new DadosConsultaProcessoIncompleto
                {
                    cStat = "XXX",
                    xMotivo = ex.Message
                });
                return ret;
            }
            finally
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer), ret);
            }
        }

        /// <summary>
        /// Reports each integration record for the CNPJ whose main or event sync status is awaiting
        /// or in error. Each record gives one entry for the authorization or inutilization, plus a
        /// second when an event XML exists. The SAP address and credentials from the emitter are
        /// returned alongside the list.
        /// </summary>
        public RetornoConsultaSap CuponsNaoIntegrados(MidaZa.Domain.Models.RequestPayload.Consulta.DadosConsulta dadosConsulta)
        {
            var retorno = new RetornoConsultaSap
            {
                ListaRetornoSap = new List<RetornoSap>()
            };
            var cup = new RetornoSap();
            var timer = DateTime.Now;
            _logger.LogAsInformation("dadosConsulta", dadosConsulta);
            try
            {
                // The emitter is looked up by exact CNPJ; its stored data supplies the SAP address
                // and credentials.
                var emit = _emitBLL.GetEmitByCNPJ(dadosConsulta.Cnpj);
                if (emit?.dadosEmissor == null)
                {
                    cup.Mensagem = ("Não existe dados do emissor");
                    retorno.ListaRetornoSap.Add(cup);
                }

                if (emit == null)
                {
                    throw new InvalidOperationException("Emissor não cadastrado na aplicação");
                }

                var _emitDecod = emit.dadosEmissor.Deserialize<DadosEmissor>();
                // An emitter without a SAP address is not integrated, and the catch reports that
                // as the message.
                if (string.IsNullOrEmpty(_emitDecod.Endereco_API_SAP))
                {
                    throw new InvalidOperationException("Emissor não utiliza integração Sap");
                }

                retorno.EnderecoSap = _emitDecod.Endereco_API_SAP;
                // Usuario_API_SAP holds user and password separated by '|': "u|p" gives Usuario
                // "u" and Senha "p". A value without '|' throws at index 1 and ends in the catch.
                retorno.Usuario = _emitDecod.Usuario_API_SAP.Split('|')[0];
                retorno.Senha = _emitDecod.Usuario_API_SAP.Split('|')[1];

                // The awaiting and error statuses are copied into ints for the query. A record
                // matches if either its main or its event status is one of them.
                int iAguardandoSincronizacao = (int)StatusSincronizacaoSap.AguardandoSincronizacao;
                int iErro = (int)StatusSincronizacaoSap.Erro;
                var cuponsIntegrados = _integracaoSAPBLL.GetIntegracaoSAP()
                    .Where(f => f.CNPJ == dadosConsulta.Cnpj && (f.StatusSincronizacaoSAP == iAguardandoSincronizacao || f.StatusSincronizacaoSAP == iErro || f.StatusSincronizacaoSAPEv == iAguardandoSincronizacao || f.StatusSincronizacaoSAPEv == iErro)).ToList();

                // With no matching record, a single explanatory entry is returned.
                if (cuponsIntegrados.Count == 0)
                {
                    cup.Mensagem = "Não existem cupons com pendência de Integração";
                    retorno.ListaRetornoSap.Add(cup);
                    return retorno;
                }

                // cup is recreated for each entry, so entries never share an instance.
                foreach (var cupom in cuponsIntegrados)
                {
                    cup = new RetornoSap();
                    if (!string.IsNullOrEmpty(cupom.Retorno))
                    {
                        try
                        {
                            // Stored replies have all square brackets removed before parsing, so a
                            // one-element JSON array such as [{...}] parses as a single
                            // RetornoSap. Text that still fails to parse is shown raw, with the
                            // note number.
                            cup = cupom.Retorno.Replace("[", "").Replace("]", "").Deserialize<RetornoSap>();
                        }
                        catch
                        {
                            cup.CupomFiscal = cupom.NumeroNota.ToString();
                            cup.Mensagem = cupom.Retorno;
                        }
                    }
                    else
                    {
                        cup.CupomFiscal = cupom.NumeroNota.ToString();
                        cup.Mensagem = "Cupom de autorização/inutilização ainda não foi integrado";
                    }
                    retorno.ListaRetornoSap.Add(cup);

                    // A record with an event XML gets a second entry for the cancellation event,
                    // built the same way from RetornoEvento.
                    if (!string.IsNullOrEmpty(cupom.xmlEvento))
                    {
                        cup = new RetornoSap();
                        if (!string.IsNullOrEmpty(cupom.RetornoEvento))
                        {
                            try
                            {
                                cup = cupom.RetornoEvento.Replace("[", "").Replace("]", "").Deserialize<RetornoSap>();
                            }
                            catch
                            {
                                cup.Mensagem = cupom.Retorno;
                                cup.CupomFiscal = cupom.NumeroNota.ToString();
                            }
                        }
                        else
                        {
                            cup.CupomFiscal = cupom.NumeroNota.ToString();
                            cup.Mensagem = "Cupom de cancelamento ainda não foi integrado";
                        }
                        retorno.ListaRetornoSap.Add(cup);
                    }
                }

                return retorno;
            }
            catch (Exception ex)
            {
                cup.Mensagem = "Erro ao verificar status da Integração. Erro=" + ex.Message;
                retorno.ListaRetornoSap.Add(cup);
                _logger.LogAsError(ex, "Erro inesperado");
                return retorno;
            }
            finally
            {
                // Logs timing and the list on every path, including the early return for no
                // pending records.
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer), retorno.ListaRetornoSap);
            }
        }

        /// <summary>
        /// Validates the PDV data and adds the client version. When an authentication record
        /// exists, it also adds the digital identification, then posts everything to the server.
        /// The server reply is not read: getting past ExecutaHttp without an exception counts as
        /// success, and any exception becomes the xMotivo text.
        /// </summary>
        public RetornoPadrao EnviaDadosPdv(DadosPdv dadosPdv)
        {
            RetornoPadrao retornoPadrao = new RetornoPadrao();
            _logger.LogAsInformation("DadosPdv", dadosPdv);
            try
            {
                // Blank or whitespace-only names and versions are rejected; the exception text
                // ends up in xMotivo.
                if (string.IsNullOrWhiteSpace(dadosPdv.Nome))
                {
                    throw new InvalidOperationException("Nome do Pdv deve ser informado.");
                }

                if (string.IsNullOrWhiteSpace(dadosPdv.Versao))
                {
                    throw new InvalidOperationException("Versão do Pdv deve ser informada.");
                }

                // IdSolucao must be 2 or more; 0 and 1 are rejected.
                if (dadosPdv.IdSolucao <= 1)
                {
                    throw new InvalidOperationException("Identificador da Solução deve ser informada e ser maior que 1.");
                }

                // Fields set here overwrite any values the caller sent in the same properties.
                dadosPdv.VersaoClient = VersionInfo.ClientInDatabaseVersion.ToString();
                var autenticacao = _autenticacaoBLL.GetAutenticacao();
                if (autenticacao != null)
                {
                    dadosPdv.IdentificacaoDigital = autenticacao.Identificacaodigital;
                }

                // Checks the stored communication record before building Comunicacao, as
                // ConsultaGTIN does.
                if (_comunicacoesBLL.GetLastComunicacao() == null)
                {
                    throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.RemoteURLNull));
                }

                // Dados de comunicação 
                comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
                comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                // The return value of ExecutaHttp is discarded.
                comunicacao.ExecutaHttp(TipoHttp.Post, "api/MIDWebApi/EnviaDadosPdv", dadosPdv.Serialize());
                retornoPadrao.xMotivo = "Os dados do PDV foram enviados para a Nuvem.";
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado");
                retornoPadrao.xMotivo = $"Ocorreu um erro no processo: {e.Message}";
            }

            return retornoPadrao;
        }

        /// <summary>
        /// Entry point for the SAT signature. It exits with a message unless utilizaSAT is 1 and
        /// the main emitter exists, and switches to the homologation emitter when
        /// GetDadosEmissorHml applies. It then either associates the stored signature directly or
        /// has the server generate one first. An inactive emitter throws with its inactivation
        /// reason.
        /// </summary>
        public RetornoSat GerarAssinaturaSAT()
        {
            var configuracoes = _configuracoesBLL.GetConfiguracoes();
            // Any utilizaSAT value other than 1 ends the call with a message, without touching the
            // device or the server.
            if (configuracoes.utilizaSAT != 1)
            {
                return LogAndReturnSatMessage("Tipo de emissão não é CFe");
            }

            var emissorPrincipal = _emissorPrincipalBLL.GetEmissorPrincipal();

            // Verificar emulador inativo
            var fabricanteBLL = new FabricantesAutorizadosBll(_db);
            // The emulator-inactive flag comes from the manufacturer row with id 99. It is read
            // before the emitter checks, so it is fetched even when those checks exit early.
            var fabricante99 = fabricanteBLL.GetFabricante(99);
            var emuladorInativo = fabricante99.Inativo == 1;

            if (emissorPrincipal == null)
            {
                return LogAndReturnSatMessage("Emissor Principal não cadastrado na aplicação");
            }

            var emit = _emitBLL.GetEmitByCNPJ(emissorPrincipal.CNPJ);
            if (emit == null)
            {
                return LogAndReturnSatMessage("Emissor não cadastrado na aplicação");
            }

            // Deserialized before the homologation swap, which may replace both this value and
            // emit.
            var dadosEmissor = emit.dadosEmissor.Deserialize<DadosEmissor>();
            GetDadosEmissorHml(ref dadosEmissor, ref emit, configuracoes, emissorPrincipal);

            // Checked after the swap, so in homologation it is the homologation emitter's inactive
            // flag that counts.
            if (dadosEmissor.Inativo == 1)
            {
                throw new InvalidOperationException(dadosEmissor.MotivoInativacao);
            }

            // Both SignAC and the software-house CNPJ must be present to skip generation. If
            // either is missing, the server is asked to generate them.
            var cnpjSHExists = !string.IsNullOrEmpty(dadosEmissor.CNPJ_Software_House);
            var signAcExists = !string.IsNullOrEmpty(dadosEmissor.SignAC);

            // Dados já gerados
            if (cnpjSHExists && signAcExists)
            {
                // Stored data is associated directly, using the emitter's CnpjCpf as the device
                // CNPJ.
                return AssociarAssinaturaSAT(dadosEmissor.CnpjCpf, dadosEmissor.SignAC,
                    dadosEmissor.CNPJ_Software_House, configuracoes.fabricante,
                    dadosEmissor.Ambiente_Homologacao, emuladorInativo);
            }

            // The generation path associates with emit.CNPJ after saving the server's values.
            return GerarAssinaturaSatMid(emit, dadosEmissor, configuracoes, emuladorInativo);
        }

        /// <summary>
        /// Returns the public key cached in configuration, or fetches it from the server, strips
        /// double quotes and caches it. For example, a reply of abc wrapped in quotes is stored and
        /// returned as abc. An empty reply is not cached and comes back as an empty string.
        /// Exceptions are logged and rethrown.
        /// </summary>
        public string GetChavePublica()
        {
            string chavePublica;
            try
            {
                // A cached key is returned as stored; it was already stripped of quotes when
                // saved.
                var confi = _configuracoesBLL.GetConfiguracoes();
                chavePublica = confi.ChavePublica;
                if (!string.IsNullOrEmpty(chavePublica))
                {
                    return chavePublica;
                }

                // Dados de comunicação 
                comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
                var retornoComunicao = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                if (retornoComunicao != null)
                {
                    throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.RemoteURLNull));
                }

                // The GET carries an empty query string.
                chavePublica = comunicacao.ExecutaHttp(
                    TipoHttp.Get,
                    "api/MIDWebApi/GetChavePublica",
                    ""
                );

                if (!string.IsNullOrEmpty(chavePublica))
                {
                    _logger.LogAsInformation("Atualizando ChavePublica", chavePublica);
                    // Quotes are removed before saving, so later calls return the stripped value
                    // straight from configuration.
                    confi.ChavePublica = chavePublica.Replace("\"", "");
                    _configuracoesBLL.UpdateConfiguracoes(confi);
                }
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                throw;
            }

            return chavePublica.Replace("\"", "");
        }

        /// <summary>
        /// Fetches note details from the server for a CNPJ. It first checks that some registered
        /// emitter shares the CNPJ root and that the emitter used is active. Failures, including
        /// ones reported by the server, come back as a NotaDetalheCabecalho with HasErrors set
        /// rather than as exceptions.
        /// </summary>
        public NotaDetalheCabecalho GetNotaDetalhes(NotaDetalhePesquisa notaDetalhePesquisa)
        {
            var timer = DateTime.Now;
            NotaDetalheCabecalho notaDetalheCabecalho = null;

            try
            {
                _logger.LogAsInformation("NotaDetalhePesquisa", notaDetalhePesquisa);

                // The empty placeholder replaces {0} in the error text, because there is no CNPJ
                // to show.
                if (string.IsNullOrEmpty(notaDetalhePesquisa.CNPJ))
                {
                    throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.InvalidUseField).Replace("{0}", ""));
                }
                
                // The root is the first 8 digits of the CNPJ left-padded to 14 with zeros.
                // "12345678000199" gives "12345678"; a 13-digit "1234567000199" becomes
                // "01234567000199" and gives "01234567". Any emitter whose CNPJ contains that root
                // passes.
                var sRaiz_CNPJ = notaDetalhePesquisa.CNPJ.PadLeft(14, '0').Substring(0, 8);
                if (_emitBLL.GetEmissores().FirstOrDefault(f => f.CNPJ.Contains(sRaiz_CNPJ)) == null)
                {
                    throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.InvalidUseField).Replace("{0}", sRaiz_CNPJ));
                }

                // Verifica emissor
                var emit = _emitBLL.GetEmitByCNPJ(notaDetalhePesquisa.CNPJ);
                // When the exact CNPJ is not registered, the main emitter's record is used
                // instead. Another CNPJ that passed the root check is therefore served through the
                // main emitter.
                if (emit == null)
                {
                    var _emissorPrincipalBLL = new EmissorPrincipalBll(_db);
                    var emissorPrincipal = _emissorPrincipalBLL.GetEmissorPrincipal();
                    emit = _emitBLL.GetEmitByCNPJ(emissorPrincipal.CNPJ);
                }

                // Covers both an emitter that was never found and one with no stored data.
                if (emit?.dadosEmissor == null)
                {
                    throw new InvalidOperationException("Não existe dados do emissor");
                }

                var emitDecod = emit.dadosEmissor.Deserialize<DadosEmissor>();
                if (emitDecod.Inativo == 1)
                {
                    throw new InvalidOperationException(emitDecod.MotivoInativacao);
                }

                // Checks the stored communication record before building Comunicacao, so missing
                // data becomes an error header through the catch.
                if (_comunicacoesBLL.GetLastComunicacao() == null)
                {
                    throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.RemoteURLNull));
                }

                // Dados de comunicação 
                comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
                comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                var response =
                    comunicacao.ExecutaHttp(TipoHttp.Post, "api/MIDWebApi/GetNotaDetalhes", notaDetalhePesquisa.Serialize());
                var retornoPadrao = response.Deserialize<RetornoPadrao>();
                // A non-empty xMotivo in the reply means the request failed. Otherwise
                // XmlCompactado is decoded and parsed into the header.
                if (!string.IsNullOrEmpty(retornoPadrao.xMotivo))
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer) + "Falha na Solicitação", retornoPadrao);
                    return new NotaDetalheCabecalho
                    {
                        HasErrors = true,
                        Message = retornoPadrao.xMotivo
                    };
                }

                // The decoded text must deserialize into NotaDetalheCabecalho; a failure here
                // lands in the catch.
                notaDetalheCabecalho = retornoPadrao.XmlCompactado.DecodeToZIP()
                    .Deserialize<NotaDetalheCabecalho>();
                return notaDetalheCabecalho;
            }
            catch (Exception ex)
            {
                // Exceptions are not logged as errors here. Only the finally log records the call,
                // with a null header on error paths.
                return new NotaDetalheCabecalho
                {
                    HasErrors = true,
                    Message = ex.Message
                };
            }
            finally
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer), notaDetalheCabecalho );
            }
        }

        /// <summary>
        /// Builds a health report from configuration and the main emitter's data. If that emitter
        /// is not registered, null is passed to Complementa_Informacoes_Retorno.
        /// </summary>
        public RetornoPadrao GetStatusClient()
        {
            _logger.LogAsInformation("Recuperando informações de saúde do serviço");
            var retorno = new RetornoPadrao();
            var confi = _configuracoesBLL.GetConfiguracoes();
            var emissorPrincipal = _emissorPrincipalBLL.GetEmissorPrincipal();
            // The main emitter record is used without a null check before its CNPJ is read.
            var emit = _emitBLL.GetEmitByCNPJ(emissorPrincipal.CNPJ);

            DadosEmissor _dadosEmissor = null;
            if (emit != null)
            {
                _dadosEmissor = emit.dadosEmissor.Deserialize<DadosEmissor>();
            }

            _utilRetorno.Complementa_Informacoes_Retorno(retorno, confi, _dadosEmissor);
            return retorno;
        }

       /// <summary>
       /// Requests SAP integration of one note, identified by CNPJ, series and number. With no
       /// integration record, the note is consulted; if it has a final status, its XML goes to the
       /// SAP repository, and the newly written record is read back and reported. With an existing
       /// record, its sync statuses are reset so it is picked up again, and a fixed message is
       /// returned. Errors end in RetornoSap.Mensagem.
       /// </summary>
       public RetornoConsultaSap IntegrarCupom(MidaZa.Domain.Models.RequestPayload.Consulta.DadosConsulta dadosConsulta)
        {
            var retorno = new RetornoConsultaSap
            {
                ListaRetornoSap = null,
                RetornoSap = new RetornoSap()
            };

            var timer = DateTime.Now;
            _logger.LogAsInformation("dadosConsulta", dadosConsulta);
            try
            {
                var gravaArquivo = true;
                // Matches on CNPJ, series and number together. FirstOrDefault takes the first
                // record if several match.
                var cuponsIntegrados = _integracaoSAPBLL.GetIntegracaoSAP()
                    .Where(f => f.CNPJ == dadosConsulta.Cnpj && f.Serie == dadosConsulta.Serie && f.NumeroNota == dadosConsulta.NNF).FirstOrDefault();

                // The emitter's SAP address and credentials are read before branching. A missing
                // emitter, or credentials without '|', throws into the catch.
                var emit = _emitBLL.GetEmitByCNPJ(dadosConsulta.Cnpj);
                var _emitDecod = emit.dadosEmissor.Deserialize<DadosEmissor>();

                retorno.EnderecoSap = _emitDecod.Endereco_API_SAP;
                retorno.Usuario = _emitDecod.Usuario_API_SAP.Split('|')[0];
                retorno.Senha = _emitDecod.Usuario_API_SAP.Split('|')[1];

                // No record yet, so the note's XML must come from a consultation before anything
                // can be integrated.
                if (cuponsIntegrados == null)
                {
                    dadosConsulta.DevolveXml = true;
                    dadosConsulta.GeraDanfe = false;
                    // Consults the note with XML returned and no DANFE. Only results in the
                    // authorization, cancellation or inutilization final-status sets go on to
                    // integration.
                    var result = _nfce.Consulta(dadosConsulta, true, true, true, false, false);

                    if (ConstsCommon.CodStatusFinalAutorizacao.Contains(result.cStat) ||
                        ConstsCommon.CodStatusFinalCancelamento.Contains(result.cStat)
                        || ConstsCommon.CodStatusFinalInutilizacao.Contains(result.cStat))
                    {
                        // Re-read here for its TipoIntegracao, which the repository record needs.
                        var conf = _configuracoesBLL.GetConfiguracoes();

                        // Validação regra Cancelamento Fora do Prazo - Não gravar no LX_Jason_Saida - Xml em branco
                        if (result.cStat == "135")
                        {
                            // For cStat "135", the retEvento node is removed from the decompressed
                            // XML, and the result is recompressed before it is stored.
                            var xml = result.XmlCompactado.DecodeToZIP();
                            var NodoRetEvento = UtilTransformadores.GetConteudoTag(xml, "retEvento");
                            if (!string.IsNullOrEmpty(NodoRetEvento))
                            {
                                xml = xml.Replace(NodoRetEvento, "");
                            }
                            result.XmlCompactado = xml.EncodeToZIP();
                        }

                        // TipoProcessamento is Inutilizacao only for cStat "102"; any other final
                        // status is sent as Autorizacao.
                        var emitente = new DataNota()
                        {
                            GravarNovoRegistro = true,
                            Xml = result.XmlCompactado,
                            TipoIntegracao = conf.TipoIntegracao,
                            TipoProcessamento = result.cStat == "102" ? (int)TipoProcessamento.Inutilizacao : (int)TipoProcessamento.Autorizacao,
                            EnderecoApiSap = _emitDecod.Endereco_API_SAP,
                            IdProduto = (int)TipoProduto.NFCe
                        };

                        // Regra Cancelamento Fora do Prazo - Ajusta para a SAP apenas como sucesso!
                        if (result.cStat == "135")
                        {
                            emitente.CodStatusSefaz = "100";
                        }
                        else
                        {
                            emitente.CodStatusSefaz = result.cStat;
                        }

                        // The same DataNota is transferred once for the main XML. When an event
                        // XML exists, it is then changed into a cancellation with the real cStat
                        // and transferred again. The first transfer must happen before these
                        // fields change.
                        var trans = new TransferDataToRepositoryResolve(_db, _logger);
                        trans.TryTransferXmlToSAPRepository(emitente);

                        // Envia Cancelamento para a SAP. Mantido aqui em caso de futura acertos, se retirada do devolveXml=false para a NFe
                        if (!string.IsNullOrEmpty(result.XmlEventoCompactado))
                        {
                            emitente.XmlEvento = result.XmlEventoCompactado;
                            emitente.TipoProcessamento = (int)TipoProcessamento.Cancelamento;
                            emitente.CodStatusSefaz = result.cStat;
                            trans.TryTransferXmlToSAPRepository(emitente);
                        }
                    }
                    else
                    {
                        // A non-final status is reported with the consultation's reason, and
                        // gravaArquivo is cleared so nothing is read back.
                        retorno.RetornoSap.CupomFiscal = dadosConsulta.NNF.ToString();
                        retorno.RetornoSap.Mensagem = result.xMotivo;
                        gravaArquivo = false;
                    }
                }
                else
                {
                    // For an existing record, both sync statuses go back to
                    // AguardandoSincronizacao (the event one only when an event XML exists), and
                    // data_fim is set to data_inicio.
                    cuponsIntegrados.StatusSincronizacaoSAP = (int)StatusSincronizacaoSap.AguardandoSincronizacao;
                    cuponsIntegrados.data_fim = cuponsIntegrados.data_inicio;

                    if (!string.IsNullOrEmpty(cuponsIntegrados.xmlEvento))
                    {
                        cuponsIntegrados.StatusSincronizacaoSAPEv = (int)StatusSincronizacaoSap.AguardandoSincronizacao;
                    }

                    // The record's stored replies are not reported on this path; only the fixed
                    // message is.
                    _integracaoSAPBLL.Atualizar(cuponsIntegrados);
                    retorno.RetornoSap.CupomFiscal = dadosConsulta.NNF.ToString();
                    retorno.RetornoSap.Mensagem = "Nova integração acontecerá em até 3 minutos";
                    gravaArquivo = false;
                }

                // Only the fresh-integration path reads the record back, because the transfer
                // above may have written it.
                if (gravaArquivo)
                {
                    // Busca registro apos solicitação da Integração
                    cuponsIntegrados = _integracaoSAPBLL.GetIntegracaoSAP()
                        .Where(f => f.CNPJ == dadosConsulta.Cnpj && f.Serie == dadosConsulta.Serie && f.NumeroNota == dadosConsulta.NNF).FirstOrDefault();
                    // Without a stored reply (or without a record at all), the not-yet-integrated
                    // message is returned.
                    if (!string.IsNullOrEmpty(cuponsIntegrados?.Retorno))
                    {
                        try
                        {
                            retorno.RetornoSap = cuponsIntegrados.Retorno.Replace("[", "").Replace("]", "").Deserialize<RetornoSap>();
                        }
                        catch
                        {
                            retorno.RetornoSap.CupomFiscal = dadosConsulta.NNF.ToString();
                            retorno.RetornoSap.Mensagem = cuponsIntegrados.Retorno;
                        }
                    }
                    else
                    {
                        retorno.RetornoSap.CupomFiscal = dadosConsulta.NNF.ToString();
                        retorno.RetornoSap.Mensagem = "Cupom de autorização/inutilização ainda não foi integrado";
                    }

                    // When an event exists, its parsed result replaces the authorization result,
                    // so a single RetornoSap is returned.
                    if (!string.IsNullOrEmpty(cuponsIntegrados?.xmlEvento))
                    {
                        if (!string.IsNullOrEmpty(cuponsIntegrados?.RetornoEvento))
                        {
                            try
                            {
                                retorno.RetornoSap = cuponsIntegrados.RetornoEvento.Replace("[", "").Replace("]", "").Deserialize<RetornoSap>();
                            }
                            catch
                            {
                                retorno.RetornoSap.Mensagem = cuponsIntegrados.Retorno;
                                retorno.RetornoSap.CupomFiscal = dadosConsulta.NNF.ToString();
                            }
                        }
                        else
                        {
                            retorno.RetornoSap.CupomFiscal = dadosConsulta.NNF.ToString();
                            retorno.RetornoSap.Mensagem = "Cupom de cancelamento ainda não foi integrado";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                retorno.RetornoSap.Mensagem = "Erro ao verificar status da Integração. Erro=" + ex.Message;
                _logger.LogAsError(ex, "Erro inesperado");
            }

            // Logged after the try rather than in a finally. The catch does not rethrow, so every
            // path reaches this line.
            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer), retorno.RetornoSap);
            return retorno;
        }

        /// <summary>
        /// Returns the emitter's contingency settings for a CNPJ. A missing CNPJ, an unregistered
        /// emitter or any other failure leaves the settings at their defaults and puts the message
        /// in erro.
        /// </summary>
        public RetornoParametrosContingencia ParametrosContingencia(string cnpj)
        {
            var ret = new RetornoParametrosContingencia();



            try
            {
                // Only null or empty is rejected; the CNPJ is not otherwise validated.
                if (string.IsNullOrEmpty(cnpj))
                {
                    throw new InvalidOperationException(
                        "CNPJ não pode ser nulo!");
                }



                // Exact CNPJ lookup; there is no fallback to the main emitter here.
                var emitrow = _emitBLL.GetEmitByCNPJ(cnpj);
                if (emitrow == null)
                {
                    throw new InvalidOperationException(
                        "MC003 - Emissor não está cadastrado no Client. CNPJ=" + cnpj);
                }

                // The three settings are copied straight from the stored emitter data.
                var emit = emitrow.dadosEmissor.Deserialize<DadosEmissor>();
                ret.ufUtilizaSerieContingencia = emit.UFUtilizaSerieContingencia;
                ret.serieContingenciaPermitida = emit.SerieContingencia;
                ret.exigeIndentificacaoDestinatario = emit.ExigeIdentificacaoDestinatarioContingencia;

            }
            catch (Exception ex)
            {

                _logger.LogAsError(ex, "ParametrosContingencia_Erro:" + ex.Message.ToString());
                ret.erro = ex.Message.ToString();


            }


            return ret;

        }

        /// <summary>
        /// Returns the stored persistence flag for one manufacturer, or false when the id is not in
        /// the authorized list, so an unknown id reads the same as a disabled one.
        /// </summary>
        public bool Situacao_PersistenciaSessaoTela(PersistenciaSessao persistenciaSessao)
        {
            _logger.LogAsInformation("PersistenciaSessao", persistenciaSessao);
            var fabricantes = _fabricantesAutorizadosDAL.GetAll();
            // Matched by manufacturer id only; the Persistencia_Sessao value of the request is not
            // used here.
            var item = fabricantes.FirstOrDefault(f => f.Id_fabricante == persistenciaSessao.Fabricante);
            if (item == null)
            {
                return false;
            }

            return item.usa_persistencia_sessao;
        }

        /// <summary>
        /// Reports one note's integration status from the stored record without changing it. It
        /// gives one entry for the authorization or inutilization, and a second for the event when
        /// an event XML exists. A missing record gives a single "not found" entry. SAP address and
        /// credentials stay null here.
        /// </summary>
        public RetornoConsultaSap StatusCupom(MidaZa.Domain.Models.RequestPayload.Consulta.DadosConsulta dadosConsulta)
        {
            var ret = new RetornoConsultaSap
            {
                EnderecoSap = null,
                Usuario = null,
                Senha = null,
                ListaRetornoSap = new List<RetornoSap>()
            };

            var r = new RetornoSap();
            var timer = DateTime.Now;
            _logger.LogAsInformation("dadosConsulta", dadosConsulta);
            try
            {
                // Same three-field match as IntegrarCupom; the first matching record is used.
                var cuponsIntegrados = _integracaoSAPBLL.GetIntegracaoSAP()
                    .Where(f => f.CNPJ == dadosConsulta.Cnpj && f.Serie == dadosConsulta.Serie && f.NumeroNota == dadosConsulta.NNF).FirstOrDefault();

                if (cuponsIntegrados == null)
                {
                    r.Mensagem = ("Cupom não existe para Integração");
                    r.CupomFiscal = dadosConsulta.NNF.ToString();
                    ret.ListaRetornoSap.Add(r);
                }
                else
                {
                    // Brackets are stripped before parsing so a one-element JSON array reads as
                    // one object. If parsing fails, the raw reply is kept with the note number.
                    if (!string.IsNullOrEmpty(cuponsIntegrados.Retorno))
                    {
                        try
                        {
                            r = cuponsIntegrados.Retorno.Replace("[", "").Replace("]", "").Deserialize<RetornoSap>();
                        }
                        catch
                        {
                            r.CupomFiscal = dadosConsulta.NNF.ToString();
                            r.Mensagem = cuponsIntegrados.Retorno;
                        }
                    }
                    else
                    {
                        r.CupomFiscal = dadosConsulta.NNF.ToString();
                        r.Mensagem = "Cupom de autorização/inutilização ainda não foi integrado";
                    }
                    ret.ListaRetornoSap.Add(r);

                    // The event entry is a new RetornoSap, so it does not overwrite the
                    // authorization entry already added.
                    if (!string.IsNullOrEmpty(cuponsIntegrados.xmlEvento))
                    {
                        r = new RetornoSap();
                        if (!string.IsNullOrEmpty(cuponsIntegrados.RetornoEvento))
                        {
                            try
                            {
                                r = cuponsIntegrados.RetornoEvento.Replace("[", "").Replace("]", "").Deserialize<RetornoSap>();
                            }
                            catch
                            {
                                r.Mensagem = cuponsIntegrados.Retorno;
                                r.CupomFiscal = dadosConsulta.NNF.ToString();
                            }
                        }
                        else
                        {
                            r.CupomFiscal = dadosConsulta.NNF.ToString();
                            r.Mensagem = "Cupom de cancelamento ainda não foi integrado";
                        }
                        ret.ListaRetornoSap.Add(r);
                    }
                }
            }
            catch (Exception ex)
            {
                r.Mensagem = "Erro ao verificar status da Integração. Erro=" + ex.Message;
                ret.ListaRetornoSap.Add(r);
                _logger.LogAsError(ex, "Erro inesperado");
            }

            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(timer), ret);
            return ret;
        }
        /// <summary>
        /// Posts the certificate to the server and returns its reply. Missing communication data
        /// throws, and other failures are not caught here.
        /// </summary>
        public RetornoPadrao UploadCertificadoC(UploadCertificado UploadCertificado)
        {
            _logger.LogAsInformation("Carregando novo Certificado");

            // Dados de comunicação 
            comunicacao = new Infrastructure.Comunicacao(_dadosAutorizacao, _db, _logger);
            var retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
            if (retorno != null)
            {
                throw new InvalidOperationException(new Erros().RetornaDescErro(CodigosErro.RemoteURLNull));
            }

            var response = comunicacao.ExecutaHttp(TipoHttp.Post,
                "api/MIDWebApi/UploadCertificado", UploadCertificado.Serialize());
            return response.Deserialize<RetornoPadrao>();
        }
    }
}
