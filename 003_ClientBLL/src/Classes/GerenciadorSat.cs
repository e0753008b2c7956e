/*
 * Sends requests to a pool of SAT host endpoints over HTTP and turns their JSON replies into
 * results for sales, cancellations, status queries, session lookups, end-to-end tests and stored
 * JSON records. The pool is a static list shared by every instance; it is loaded from the database
 * on first use and rebuilt whenever the configuration's host-change timestamp is newer than the
 * last rebuild. Each public operation serializes its payload, picks a host (given, first
 * available, or any in turn), posts synchronously through Post, and then marks the host as failing
 * or healthy from the reply. Serial numbers learned from replies are written back to both the pool
 * and the database, and sale and cancellation replies are also stored as request records.
 */
using Client.Common.Helpers;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UtilCommon = Client.BLL.Common.UtilCommon;
using ClienteModels = Client.Common.External.Model;
using CoreModels = MidaZa.Domain.Models;
using parameters = MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace Client.BLL.Classes
{
    public class GerenciadorSat
    {
        /// <summary>
        /// Guards the build or rebuild of the shared host pool so concurrent constructors do not
        /// rebuild it at the same time.
        /// </summary>
        private static readonly object oLock = new object();
        /// <summary>
        /// Shared host pool that GetListHostSAT creates and ReconfiguraListaHostSAT fills, updates
        /// in place, prunes and sorts.
        /// </summary>
        private static ConcurrentList<HostSat> _oListHostSAT;
        /// <summary>
        /// Time of the last pool rebuild; GetListHostSAT compares it with the configuration's
        /// ultimaAlteracaoHostSAT to decide whether a rebuild is due.
        /// </summary>
        private static DateTime dtMontagemListaHostSAT;
        /// <summary>
        /// Alias of the pool read by the public static lookups (GetSAT, GetSATDisponivel,
        /// RemoveErrorFromSatList); it is only set after GetListHostSAT has run, so those lookups
        /// need an instance to have been constructed first.
        /// </summary>
        private static ConcurrentList<HostSat> oListHostSAT;
        private readonly ConfiguracoesBll _configuracoesBLL;
        private readonly Client.BMD.Context.ClientCoreDBContext _db;
        private readonly Client.DAL.ErrosSatDal _errosSATDAL;
        private readonly Client.DAL.HostComunicacaoSatDal _hostComunicacaoSATDAL;
        private readonly Client.DAL.JsonDal _jsonDAL;
        private readonly Client.Common.Interfaces.ILoggerAdapter _logger;
        private readonly Client.DAL.RequisicaoSatDal _requisicaoSATDAL;

        /// <summary>
        /// Merges one stored host row into the shared pool: adds it when its id is new, otherwise
        /// refreshes address, priority and stabilization time. A blank serial number in the row
        /// never overwrites a serial already known, since serials are also learned from device
        /// replies.
        /// </summary>
        private static void AtualizaHostNaFila(Client.BMD.HostComunicacaoSat hosts)
        {
            HostSat oHostSATExcluido = null;
            foreach (HostSat oHostSAT in _oListHostSAT)
            {
                if (oHostSAT.Id == hosts.ID_hostComunicacaoSAT)
                {
                    oHostSATExcluido = oHostSAT;
                    break;
                }
            }

            // No pooled host has this id, so a new entry is built from every column of the row,
            // blank serial included.
            if (oHostSATExcluido == null)
            {
                HostSat oHostSAT = new HostSat(hosts.ID_hostComunicacaoSAT, hosts.url, hosts.nroSerieSAT, hosts.prioridade, hosts.tempoEstabilizacao);

                _oListHostSAT.Add(oHostSAT);
            }
            else
            {
                oHostSATExcluido.Url = hosts.url;
                oHostSATExcluido.Prioridade = hosts.prioridade;
                oHostSATExcluido.TempoEstabilizacao = hosts.tempoEstabilizacao;
                if (!string.IsNullOrWhiteSpace(hosts.nroSerieSAT))
                {
                    oHostSATExcluido.sNroSerie = hosts.nroSerieSAT;
                }
            }
        }

        /// <summary>
        /// Returns true only when last-period checking is on and the host had no error in that
        /// period; with checking off it always returns false, so GetSATDisponivel falls back to its
        /// own OcorreuErro test.
        /// </summary>
        private static bool CheckHostWithoutLastPeriodError(bool usesLastPeriodError, HostSat hostSat)
        {
            if (!usesLastPeriodError)
            {
                return false;
            }
            if (hostSat.OcorreuErroUltimoPeriodo())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes at most one pooled host whose id is missing from the database list and returns
        /// true when it did. Stopping right after the removal avoids walking on through a list it
        /// has just changed; RemoveItemsQueNaoConstamNaLista calls it again until it returns false.
        /// </summary>
        private static bool ChecksIfHostShouldBeRemoved(IList<Client.BMD.HostComunicacaoSat> oListHostComunicacaoSAT)
        {
            foreach (HostSat oHostSAT in _oListHostSAT)
            {
                Client.BMD.HostComunicacaoSat oHostNaBase = null;
                foreach (Client.BMD.HostComunicacaoSat hosts in oListHostComunicacaoSAT)
                {
                    if (oHostSAT.Id == hosts.ID_hostComunicacaoSAT)
                    {
                        oHostNaBase = hosts;
                        break;
                    }
                }
                if (oHostNaBase == null)
                {
                    _oListHostSAT.Remove(oHostSAT);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Extracts the device error code from a reply, left-padded with zeros to five characters
        /// (for example "123" becomes "00123"). The first value is true only for a RetornoPadrao,
        /// which tells RetornoHabilitaContingencia to skip the lookup; any other object yields
        /// (false, "").
        /// </summary>
        private static (bool responsePadrao, string erro) DefineCodigoErro(object ret)
        {
            if (ret is ClienteModels.RetornoSat retSAT)
            {
                return (false, retSAT.EEEEE.PadLeft(5, '0'));
            }

            if (ret is RetornoPadrao retPadrao)
            {
                return (true, retPadrao.cStat.PadLeft(5, '0'));
            }

            return (false, "");
        }

        /// <summary>
        /// Picks the serial number field from either reply type; any other object, null included,
        /// gives null and AtualizaNroSerieSAT then changes nothing.
        /// </summary>
        private static string DefineSerieSat(object oRetorno)
        {
            if (oRetorno is ClienteModels.RetornoSat retSAT)
            { 
                return retSAT.NSERIE;
            }

            if (oRetorno is RetornoPadrao retPadrao)
            {
                return retPadrao.nSerieSAT;
            }
            return null;
        }

        /// <summary>
        /// A positive timeout from the caller wins; otherwise the configured value is used when it
        /// is set and positive, else 30. Example: Post(..., 5) gives 5 seconds, while Post(...)
        /// with tempoTimeOutSAT null gives 30.
        /// </summary>
        private static int DefineTimeOut(Client.BMD.Configuracoes config, int timeOut)
        {
            if (timeOut > 0)
            {
                return timeOut;
            }
            if (config.tempoTimeOutSAT == null || config.tempoTimeOutSAT <= 0)
            {
                return 30;
            }
            return config.tempoTimeOutSAT.Value;
        }

        /// <summary>
        /// Unpacks the compressed retornoSAT and xmlSAT fields of a JSON-record reply in place; a
        /// reply with no retJSON is returned unchanged.
        /// </summary>
        private static ClienteModels.RetornoJsonConcentradorSat DescompactaCamposRetornoPadraoConcentradorSAT(ClienteModels.RetornoJsonConcentradorSat oRetorno)
        {
            if (oRetorno.retJSON != null)
            {
                oRetorno.retJSON.retornoSAT = oRetorno.retJSON.retornoSAT.DecodeToZIP();
                oRetorno.retJSON.xmlSAT = oRetorno.retJSON.xmlSAT.DecodeToZIP();
            }
            return oRetorno;
        }

        /// <summary>
        /// Same in-place unpacking for a standard reply, covering the JSON record fields and the
        /// XML file of ret_padrao, each only when its container is present.
        /// </summary>
        private static ClienteModels.RetornoPadraoConcentradorSat DescompactaCamposRetornoPadraoConcentradorSAT(ClienteModels.RetornoPadraoConcentradorSat oRetorno)
        {
            if (oRetorno.oJSON != null)
            {
                oRetorno.oJSON.retornoSAT = oRetorno.oJSON.retornoSAT.DecodeToZIP();
                oRetorno.oJSON.xmlSAT = oRetorno.oJSON.xmlSAT.DecodeToZIP();
            }
            if (oRetorno.ret_padrao != null)
            {
                oRetorno.ret_padrao.Arquivo_XML = oRetorno.ret_padrao.Arquivo_XML.DecodeToZIP();
            }
            return oRetorno;
        }

        /// <summary>
        /// Only sale and last-sale cancellation replies are stored as request records;
        /// ConsultarNumeroSessao later finds the device that served a session through those
        /// records.
        /// </summary>
        private static bool DeveSalvarInformacoesRetorno(Client.Common.Models.MetodosSatDisponiveis metodoSAT)
        {
            if (metodoSAT == Client.Common.Models.MetodosSatDisponiveis.enviarDadosVenda ||
                metodoSAT == Client.Common.Models.MetodosSatDisponiveis.cancelarDadosUltimaVenda)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the pool on first call; on later calls it reads the configuration and rebuilds
        /// only when the stored host-change time is newer than the last rebuild.
        /// </summary>
        private static void GetListHostSAT(Client.BMD.Context.ClientCoreDBContext db)
        {
            lock (oLock)
            {
                if (_oListHostSAT == null)
                {
                    _oListHostSAT = new ConcurrentList<HostSat>();
                    ReconfiguraListaHostSAT(db);
                }
                else
                {
                    var bllConfiguracoes = new ConfiguracoesBll(db);
                    var config_db = bllConfiguracoes.GetConfiguracoes();
                    // The stored timestamp is set to now before rebuilding, and the rebuild then
                    // stamps dtMontagemListaHostSAT with a later now, so the next check sees the
                    // pool as current and does not rebuild again until the hosts change.
                    if (dtMontagemListaHostSAT < config_db.ultimaAlteracaoHostSAT)
                    {
                        config_db.ultimaAlteracaoHostSAT = DateTime.Now;
                        bllConfiguracoes.UpdateConfiguracoes(config_db);
                        ReconfiguraListaHostSAT(db);
                    }
                }
            }

            // Published outside the lock; the public static lookups read the pool through this
            // alias.
            oListHostSAT = _oListHostSAT;
        }

        /// <summary>
        /// Masks the activation code inside JSON text before it is logged, case-insensitively,
        /// keeping the key and quotes. Example: "codigoDeAtivacao" : "abc" becomes
        /// "codigoDeAtivacao" : "***". Null or empty input comes back as it is.
        /// </summary>
        private static string OcultaCodigoAtivacao(string sConteudo)
        {
            if (string.IsNullOrEmpty(sConteudo))
            {
                return sConteudo;
            }
            return Regex.Replace(sConteudo, "(\"codigoDeAtivacao\"\\s*:\\s*\")[^\"]*", "$1***", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Rebuild order matters: rows are first merged into the pool (add or update, so existing
        /// host objects keep their error state), then hosts absent from the database are removed
        /// until the pool size equals the row count, then the pool is sorted so host picks follow
        /// its order, and the rebuild time is recorded last.
        /// </summary>
        private static void ReconfiguraListaHostSAT(Client.BMD.Context.ClientCoreDBContext db)
        {
            var dal = new HostComunicacaoSatBll(db);
            var oListHostComunicacaoSAT = dal.GetHostComunicacaoSat();

            foreach (var oHostComunicacaoSAT in oListHostComunicacaoSAT)
            {
                AtualizaHostNaFila(oHostComunicacaoSAT);
            }

            while (_oListHostSAT.Count != oListHostComunicacaoSAT.Count)
            {
                RemoveItemsQueNaoConstamNaLista(oListHostComunicacaoSAT);
            }

            _oListHostSAT.Sort();
            dtMontagemListaHostSAT = DateTime.Now;
        }

        private static void RemoveItemsQueNaoConstamNaLista(IList<Client.BMD.HostComunicacaoSat> oListHostComunicacaoSAT)
        {
            while (ChecksIfHostShouldBeRemoved(oListHostComunicacaoSAT)) { }
        }

        /// <summary>
        /// Updates the host's error state from a standard reply: a null reply or one without
        /// ret_padrao counts as an error, any of the five listed cStat values clears the error, and
        /// every other cStat registers one.
        /// </summary>
        private static void ValidateRetornoPadrao(ClienteModels.RetornoPadraoConcentradorSat ret_concentrador_padrao, HostSat oHostSAT)
        {
            if (ret_concentrador_padrao == null)
            {
                oHostSAT.RegistraErro();
                return;
            }
            if (ret_concentrador_padrao.ret_padrao == null)
            {
                oHostSAT.RegistraErro();
                return;
            }

            if (ret_concentrador_padrao.ret_padrao.cStat == "06000" ||
                ret_concentrador_padrao.ret_padrao.cStat == "06005" ||
                ret_concentrador_padrao.ret_padrao.cStat == "07000" ||
                ret_concentrador_padrao.ret_padrao.cStat == "07010" ||
                ret_concentrador_padrao.ret_padrao.cStat == "09000")
            {
                oHostSAT.RemoveError();
            }
            else
            {
                oHostSAT.RegistraErro();
            }
        }

        /// <summary>
        /// Null replies or replies without Ret_Sat register an error for any method; only
        /// consultarSat and consultarStatus go on to judge health from EEEEE, where the two listed
        /// codes clear the error and any other registers one. Other methods leave the state as
        /// RequisitaRetornoSATExec set it.
        /// </summary>
        private static void ValidateRetornoSat(ClienteModels.RetornoSatConcentradorSat ret_concentrador_SAT, Client.Common.Models.MetodosSatDisponiveis metodoSAT, HostSat oHostSAT)
        {
            if (ret_concentrador_SAT == null)
            {
                oHostSAT.RegistraErro();
                return;
            }
            if (ret_concentrador_SAT.Ret_Sat == null)
            {
                oHostSAT.RegistraErro();
                return;
            }

            if (metodoSAT != Client.Common.Models.MetodosSatDisponiveis.consultarSat &&
                metodoSAT != Client.Common.Models.MetodosSatDisponiveis.consultarStatus)
            {
                return;
            }

            if (ret_concentrador_SAT.Ret_Sat.EEEEE == "08000" ||
                ret_concentrador_SAT.Ret_Sat.EEEEE == "10000")
            {
                oHostSAT.RemoveError();
            }
            else
            {
                oHostSAT.RegistraErro();
            }
        }

        /// <summary>
        /// Keeps the pool and database in step with the serial a device reports. A blank or
        /// unchanged serial does nothing; otherwise the pooled host is updated first and the
        /// database write follows, with a failed write only logged so the request result is not
        /// lost.
        /// </summary>
        private void AtualizaNroSerieSAT(HostSat oHostSAT, object oRetorno)
        {
            string nroSerieRetorno = DefineSerieSat(oRetorno);

            if (string.IsNullOrWhiteSpace(nroSerieRetorno))
            {
                return;
            }

            if (oHostSAT.sNroSerie == nroSerieRetorno)
            {
                return;
            }

            oHostSAT.sNroSerie = nroSerieRetorno;

            try
            {
                _hostComunicacaoSATDAL.UpdateNroSerieSAT(oHostSAT.Id, oHostSAT.sNroSerie);
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro ao atualizar nro de série do SAT");
            }
        }

        /// <summary>
        /// Replaces a missing standard reply with one carrying codRetorno 1 and a
        /// communication-failure message, so RequisitaRetornoPadrao never hands null to its
        /// callers.
        /// </summary>
        private ClienteModels.RetornoPadraoConcentradorSat CheckRetornoIsNull(ClienteModels.RetornoPadraoConcentradorSat ret_concentrador_padrao)
        {
            if (ret_concentrador_padrao != null)
            {
                return ret_concentrador_padrao;
            }
            var bllproduto = new Client.BLL.Produtos.Sat(_logger, nameof(ClienteModels.RetornoPadraoConcentradorSat), "", _db);
            return new ClienteModels.RetornoPadraoConcentradorSat()
            {
                ret_padrao = bllproduto.RetornaMensagemComunicacaoPadrao("Não foi possível estabelecer comunicação com os host's do SAT"),
                codRetorno = 1
            };
        }

        /// <summary>
        /// Never throws: any failure (bad status, timeout, network error) is logged and returned
        /// with bSucesso false and the exception attached, and callers branch on bSucesso. The
        /// response buffer limit comes from the configured tamanhopacote.
        /// </summary>
        private async Task<ClienteModels.DadosRetornoRequisicaoSat> Post(string endereco, string dadosEnvio, int timeOut = 0)
        {
            ClienteModels.DadosRetornoRequisicaoSat dadosRetornoRequisicao = new ClienteModels.DadosRetornoRequisicaoSat();
            var config = await _configuracoesBLL.GetConfiguracoesAsync();
            try
            {
                using var oHttpClient = new HttpClient()
                {
                    MaxResponseContentBufferSize = config.tamanhopacote
                };

                int nTimeOut = DefineTimeOut(config, timeOut);
                oHttpClient.Timeout = TimeSpan.FromSeconds(nTimeOut);
                HttpContent conteudo = null;

                // An empty payload sends no body at all; a non-empty one goes as UTF-8 JSON with a
                // browser-style user-agent header.
                if (dadosEnvio.Length > 0)
                {
                    oHttpClient.DefaultRequestHeaders.Add("user-agent", "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0)");
                    conteudo = new StringContent(dadosEnvio, Encoding.UTF8, "application/json");
                }

                using var response = await oHttpClient.PostAsync(endereco, conteudo);
                response.EnsureSuccessStatusCode();
                dadosRetornoRequisicao.sRetorno = await response.Content.ReadAsStringAsync();
                dadosRetornoRequisicao.bSucesso = true;
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado");
                dadosRetornoRequisicao.ex = ex;
                dadosRetornoRequisicao.bSucesso = false;
            }
            return dadosRetornoRequisicao;
        }

        /// <summary>
        /// With a given host only that host is tried. Otherwise available hosts are tried one by
        /// one, each id recorded so it is not picked twice, until one answers; if none does, every
        /// pooled host is tried in order, including those marked with errors. Returns the JSON
        /// record of the first good reply, or null.
        /// </summary>
        private ClienteModels.Json RequisitaRetornoJSON(Client.Common.Models.MetodosSatDisponiveis metodoSAT, string sConteudo, HostSat oHostSAT = null)
        {
            ClienteModels.RetornoJsonConcentradorSat ret_concentrador_padrao = null;
            if (oHostSAT != null)
            {
                ret_concentrador_padrao = RequisitaRetornoJSONExec(oHostSAT, metodoSAT, sConteudo);
            }
            else
            {
                var listIdUtilizado = new List<long>();
                do
                {
                    oHostSAT = GetSATDisponivel(listIdUtilizado);
                    if (oHostSAT != null)
                    {
                        listIdUtilizado.Add(oHostSAT.Id);
                        ret_concentrador_padrao = RequisitaRetornoJSONExec(oHostSAT, metodoSAT, sConteudo);
                    }
                }
                while (oHostSAT != null && ret_concentrador_padrao == null);

                if (ret_concentrador_padrao == null)
                {
                    foreach (HostSat hostSat in oListHostSAT)
                    {
                        oHostSAT = hostSat;
                        ret_concentrador_padrao = RequisitaRetornoJSONExec(oHostSAT, metodoSAT, sConteudo);
                        if (ret_concentrador_padrao != null)
                        {
                            break;
                        }
                    }
                }
            }

            return ret_concentrador_padrao?.retJSON;
        }

        /// <summary>
        /// Posts with a fixed 5-second timeout. A failed post, an unreadable body, a missing
        /// retJSON or a non-zero codRetorno give null. For gestaoJSON, the method ConsultaJSON
        /// uses, nothing is logged and no error is registered on the host.
        /// </summary>
        private ClienteModels.RetornoJsonConcentradorSat RequisitaRetornoJSONExec(HostSat oHostSAT, Client.Common.Models.MetodosSatDisponiveis metodoSAT, string sConteudo)
        {
            string endereco = oHostSAT.GetURLMetodo(metodoSAT);
            var http = Post(endereco, sConteudo, 5); http.Wait();
            var dadosRetornoRequisicao = http.Result;
            var mensagem = "";

            try
            {
                // The whole request result, including any exception, is serialized for the log; if
                // that serialization throws, the exception text is logged instead.
                mensagem = dadosRetornoRequisicao == null ? "" : JsonSerializerHelper.Serialize(dadosRetornoRequisicao);
            }
            catch
            {
                mensagem = dadosRetornoRequisicao.ex.ToString();
            }

            if (metodoSAT != Client.Common.Models.MetodosSatDisponiveis.gestaoJSON)
            {
                _logger.LogAsInformation($"Requisição SAT nroSerie [{oHostSAT.sNroSerie}] URL [{endereco}] Conteudo [{mensagem}]");
            }

            if (dadosRetornoRequisicao == null || !dadosRetornoRequisicao.bSucesso)
            {
                if (metodoSAT != Client.Common.Models.MetodosSatDisponiveis.gestaoJSON)
                {
                    oHostSAT.RegistraErro();
                }
                return null;
            }

            ClienteModels.RetornoJsonConcentradorSat ret_concentrador_padrao = JsonSerializerHelper.Deserialize<ClienteModels.RetornoJsonConcentradorSat>(dadosRetornoRequisicao.sRetorno);

            if (ret_concentrador_padrao?.retJSON == null || ret_concentrador_padrao?.codRetorno != 0)
            {
                if (metodoSAT != Client.Common.Models.MetodosSatDisponiveis.gestaoJSON)
                {
                    oHostSAT.RegistraErro();
                }
                return null;
            }

            ret_concentrador_padrao = DescompactaCamposRetornoPadraoConcentradorSAT(ret_concentrador_padrao);
            return ret_concentrador_padrao;
        }

        /// <summary>
        /// Tries only one host: the given one, else the first available, else the first in the
        /// pool, with no retry on failure. A null reply is replaced by CheckRetornoIsNull. The
        /// finally block runs on every path, exception included, to record the reported serial and,
        /// for sales and cancellations, save the request record.
        /// </summary>
        private ClienteModels.RetornoPadraoConcentradorSat RequisitaRetornoPadrao(Client.Common.Models.MetodosSatDisponiveis metodoSAT, string sConteudo, HostSat oHostSAT = null)
        {
            ClienteModels.RetornoPadraoConcentradorSat ret_concentrador_padrao = null;
            try
            {
                if (oHostSAT != null)
                {
                    ret_concentrador_padrao = RequisitaRetornoPadraoExec(oHostSAT, metodoSAT, sConteudo);
                    ret_concentrador_padrao = CheckRetornoIsNull(ret_concentrador_padrao);
                    return ret_concentrador_padrao;
                }

                oHostSAT = GetSATDisponivel(new List<long>());
                if (oHostSAT != null)
                {
                    ret_concentrador_padrao = RequisitaRetornoPadraoExec(oHostSAT, metodoSAT, sConteudo);
                    ret_concentrador_padrao = CheckRetornoIsNull(ret_concentrador_padrao);
                    return ret_concentrador_padrao;
                }

                oHostSAT = oListHostSAT.FirstOrDefault();
                ret_concentrador_padrao = RequisitaRetornoPadraoExec(oHostSAT, metodoSAT, sConteudo);
                ret_concentrador_padrao = CheckRetornoIsNull(ret_concentrador_padrao);

                return ret_concentrador_padrao;
            }
            finally
            {
                AtualizaNroSerieSAT(oHostSAT, ret_concentrador_padrao?.ret_padrao);
                SalvarInformacoesRetorno(metodoSAT, ret_concentrador_padrao?.ret_padrao);
            }
        }

        /// <summary>
        /// Posts with the default timeout (configured or 30 seconds). A failed post registers an
        /// error and returns null; an empty body is read as an empty reply whose missing ret_padrao
        /// later counts as an error in ValidateRetornoPadrao.
        /// </summary>
        private ClienteModels.RetornoPadraoConcentradorSat RequisitaRetornoPadraoExec(HostSat oHostSAT, Client.Common.Models.MetodosSatDisponiveis metodoSAT,  string sConteudo)
        {
            string endereco = oHostSAT.GetURLMetodo(metodoSAT);
            var task_dadosRetornoRequisicao = Post(endereco, sConteudo); task_dadosRetornoRequisicao.Wait();
            var dadosRetornoRequisicao = task_dadosRetornoRequisicao.Result;
            var sRetorno="";
            string extraInfoLog = " SAT nroSerie[" + oHostSAT.sNroSerie + "]";

            if (dadosRetornoRequisicao.bSucesso)
            {
                sRetorno = dadosRetornoRequisicao.sRetorno;
            }
            else
            {
                _logger.LogAsInformation($"Exception na requisição URL{extraInfoLog} Conteudo [{OcultaCodigoAtivacao(sConteudo)}] - Exception [{dadosRetornoRequisicao.ex}]");
                oHostSAT.RegistraErro();
                return null;
            }
           
            ClienteModels.RetornoPadraoConcentradorSat ret_concentrador_padrao;
            if (!string.IsNullOrEmpty(sRetorno))
            {
                ret_concentrador_padrao = JsonSerializerHelper.Deserialize<ClienteModels.RetornoPadraoConcentradorSat>(sRetorno);
            }
            else
            {
                ret_concentrador_padrao = new ClienteModels.RetornoPadraoConcentradorSat();
            }

            string inconsistenciaSat = "";
            // For a standard reply RetornoHabilitaContingencia returns false, so here the outcome
            // depends on codRetorno; a non-zero code marks the request as inconsistent and the
            // fields stay compressed.
            if (ret_concentrador_padrao.codRetorno != 0 || RetornoHabilitaContingencia(ret_concentrador_padrao.ret_padrao))
            {
                inconsistenciaSat = "Erro na requisição";
                oHostSAT.RegistraErro();
            }
            else
            {
                ret_concentrador_padrao = DescompactaCamposRetornoPadraoConcentradorSAT(ret_concentrador_padrao);
            }

            // The reply is logged before it is discarded, so rejected replies still appear in the
            // log with the activation code masked.
            _logger.LogAsInformation($"{inconsistenciaSat}{extraInfoLog} URL [{endereco}] Conteudo [{OcultaCodigoAtivacao(sConteudo)}] - retorno [{ret_concentrador_padrao}] Retorno Padrão=[{sRetorno}]");

            if (!string.IsNullOrWhiteSpace(inconsistenciaSat))
            {
                ret_concentrador_padrao = null;
            }

            // Runs after any discard, so a discarded reply is passed as null and counts as an
            // error.
            ValidateRetornoPadrao(ret_concentrador_padrao, oHostSAT);

            return ret_concentrador_padrao;
        }

        /// <summary>
        /// Without a given host, each round picks the first available host from a fresh exclusion
        /// list; every failed attempt calls RegistraErro on that host before returning null, so
        /// moving to another host depends on that recorded error. If the rounds run out, every
        /// pooled host is tried in order; with no answer at all a communication error naming the
        /// pool size is returned, such as "Erro de comunicação com o(s) 3 SAT(s)".
        /// </summary>
        private ClienteModels.RetornoSat RequisitaRetornoSAT(Client.Common.Models.MetodosSatDisponiveis metodoSAT, string sConteudo, HostSat oHostSAT = null)
        {
            ClienteModels.RetornoSatConcentradorSat ret_concentrador_SAT = null;
            if (oHostSAT != null)
            {
                ret_concentrador_SAT = RequisitaRetornoSATExec(oHostSAT, metodoSAT, sConteudo);
            }
            else
            {
                do
                {
                    oHostSAT = GetSATDisponivel(new List<long>());
                    if (oHostSAT != null)
                    {
                        ret_concentrador_SAT = RequisitaRetornoSATExec(oHostSAT, metodoSAT, sConteudo);
                    }
                }
                while (oHostSAT != null && ret_concentrador_SAT == null);

                if (ret_concentrador_SAT == null)
                {
                    foreach (HostSat hostSat in oListHostSAT)
                    {
                        oHostSAT = hostSat;
                        ret_concentrador_SAT = RequisitaRetornoSATExec(oHostSAT, metodoSAT, sConteudo);
                        if (ret_concentrador_SAT != null)
                        {
                            break;
                        }
                    }
                }
            }

            if (ret_concentrador_SAT == null)
            {
                var bllproduto = new Client.BLL.Produtos.Sat(_logger, nameof(RequisitaRetornoSAT), "", _db);
                return bllproduto.RetornaMensagemComunicacaoSAT($"Erro de comunicação com o(s) {oListHostSAT.Count} SAT(s)");
            }

            AtualizaNroSerieSAT(oHostSAT, ret_concentrador_SAT.Ret_Sat);
            return ret_concentrador_SAT.Ret_Sat;
        }

        /// <summary>
        /// Posts with a 30-second timeout. The reply is discarded (null) when it cannot be read,
        /// codRetorno is non-zero, or its error code is one that allows contingency; the host is
        /// marked with an error in each of those cases.
        /// </summary>
        private ClienteModels.RetornoSatConcentradorSat RequisitaRetornoSATExec(HostSat oHostSAT, Client.Common.Models.MetodosSatDisponiveis metodoSAT, string sConteudo)
        {
            string endereco = oHostSAT.GetURLMetodo(metodoSAT);
            var http = Post(endereco, sConteudo, 30);
            http.Wait();
            var dadosRetornoRequisicao = http.Result;
            string sRetorno;
            string sConteudoDescricao = string.IsNullOrWhiteSpace(sConteudo) ? "" : " Conteudo[" + OcultaCodigoAtivacao(sConteudo) + "]";
            string extraInfoLog = " SAT nroSerie [" + oHostSAT.sNroSerie + "]";
            if (dadosRetornoRequisicao.bSucesso)
            {
                sRetorno = dadosRetornoRequisicao.sRetorno;
            }
            else
            {
                _logger.LogAsInformation($"Exception na requisição{extraInfoLog} URL [{endereco}]{sConteudoDescricao} - Exception [{dadosRetornoRequisicao.ex}]");
                oHostSAT.RegistraErro();
                return null;
            }

            ClienteModels.RetornoSatConcentradorSat ret_concentrador_SAT = JsonSerializerHelper.Deserialize<ClienteModels.RetornoSatConcentradorSat>(sRetorno);
            string inconsistenciaSat = "";

            if (ret_concentrador_SAT == null || ret_concentrador_SAT.CodRetorno != 0 || RetornoHabilitaContingencia(ret_concentrador_SAT.Ret_Sat))
            {
                inconsistenciaSat = "Erro na requisição";
                oHostSAT.RegistraErro();
            }

            _logger.LogAsInformation($"{inconsistenciaSat}{extraInfoLog} URL [{endereco}]{sConteudoDescricao} - retorno ", ret_concentrador_SAT);

            if (!string.IsNullOrWhiteSpace(inconsistenciaSat))
            {
                ret_concentrador_SAT = null;
            }

            ValidateRetornoSat(ret_concentrador_SAT, metodoSAT, oHostSAT);

            return ret_concentrador_SAT;
        }

        /// <summary>
        /// Decides whether a device error should send the caller to another host. Only the last
        /// three digits of the padded code are used: "06010" gives 10, which is then looked up in
        /// the error table. Standard replies, blank codes and a zero number return false; a number
        /// missing from the table returns true; otherwise the table's erro_permite_contingencia
        /// flag decides.
        /// </summary>
        private bool RetornoHabilitaContingencia(object ret)
        {
            var (responsePadrao, erro) = DefineCodigoErro(ret);

            if (responsePadrao)
            {
                return false;
            }

            int nroErroSAT = 0;
            if (!string.IsNullOrWhiteSpace(erro))
            {
                int.TryParse(erro.AsSpan(erro.Length - 3, 3), out nroErroSAT);
            }

            if (nroErroSAT == 0)
            {
                return false;
            }

            var erroSAT = _errosSATDAL.GetBydId(nroErroSAT);
            if (erroSAT == null)
            {
                return true;
            }
            return erroSAT.erro_permite_contingencia;
        }

        /// <summary>
        /// Stores the chave, serial, session and total of a sale or cancellation reply with the
        /// current time; any failure is logged and swallowed so the sale result is still returned.
        /// </summary>
        private void SalvarInformacoesRetorno(Client.Common.Models.MetodosSatDisponiveis metodoSAT, RetornoPadrao oRetorno)
        {
            if (!DeveSalvarInformacoesRetorno(metodoSAT))
            {
                return;
            }

            try
            {
                var oRequisicaoSat = new Client.BMD.RequisicaoSat()
                {
                    chaveNFe = string.IsNullOrEmpty(oRetorno.chNFe) ? "" : oRetorno.chNFe,
                    dataHoraRequisicao = DateTime.Now,
                    nroSerieSAT = oRetorno.nSerieSAT,
                    nroSessao = oRetorno.NumeroSessao,
                    valorTotalCFe = oRetorno.ValorTotalCFe
                };

                _requisicaoSATDAL.Save(oRequisicaoSat);
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro ao salvar dados de retorno");
            }
        }

        /// <summary>
        /// Returns true when the caller should mark its JSON row as failed with retornoSat. When
        /// ret_padrao exists, retornoSat is rebuilt from the given code, cStat and xMotivo; for
        /// code "06099", cStat "06000" and motive "ok" it becomes "000000|06099||06000||ok||".
        /// Returns false only when codRetorno is 0 and a JSON record came back, after that record
        /// has overwritten the stored row.
        /// </summary>
        private bool UpdateJsonAfterSatIntegration(ClienteModels.RetornoPadraoConcentradorSat ret_concentrador_padrao, Client.BMD.JsonTable jsonIntegration, ref string retornoSat, string codRetornoErroSat)
        {
            if (ret_concentrador_padrao == null)
            {
                return true;
            }
            if (ret_concentrador_padrao.ret_padrao != null)
            {
                retornoSat = "000000" + "|" + codRetornoErroSat + "|" + "|" + ret_concentrador_padrao.ret_padrao.cStat + "|" + "|" + ret_concentrador_padrao.ret_padrao.xMotivo + "|" + "|";
            }
            if (ret_concentrador_padrao.oJSON == null)
            {
                return true;
            }
            if (ret_concentrador_padrao.codRetorno == 0)
            {
                var ocorJsonOutro = UtilCommon.ConvertObjectDSjson2BMDjson(ret_concentrador_padrao.oJSON);
                // The converted record keeps the id of the row being replaced so Update writes
                // over the same row, and its Session is cleared.
                var ajusteId = jsonIntegration.Id_json;
                var newJsonBmd = Client.DAL.JsonDal.GetjsonDTO(ocorJsonOutro, jsonIntegration);
                newJsonBmd.Id_json = ajusteId;
                newJsonBmd.Session = null;
                _jsonDAL.Update(newJsonBmd);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first pooled host whose serial equals sNroSerie; when none matches and
        /// bPrimeiro is true, the first pooled host is returned instead, and null when the pool is
        /// empty.
        /// </summary>
        public static HostSat GetSAT(string sNroSerie,
                            bool bPrimeiro = false)
        {
            HostSat oHostSAT = null;

            foreach (HostSat hostSat in oListHostSAT)
            {
                if (hostSat.sNroSerie == sNroSerie)
                {
                    oHostSAT = hostSat;
                    break;
                }
            }

            if (oHostSAT == null & bPrimeiro)
                if (oListHostSAT.Count > 0)
                    oHostSAT = oListHostSAT[0];

            return oHostSAT;
        }

        /// <summary>
        /// Walks the pool in its sorted order, skipping ids already tried. By default a host
        /// qualifies when it had no error in the last period; with usesLastPeriodError false it
        /// qualifies when OcorreuErro is false. Returns null when no host qualifies.
        /// </summary>
        public static HostSat GetSATDisponivel(List<long> listIdUtilizado, bool usesLastPeriodError = true)
        {
            foreach (HostSat hostSat in oListHostSAT)
            {
                if (listIdUtilizado.Contains(hostSat.Id))
                {
                    continue;
                }
                if (CheckHostWithoutLastPeriodError(usesLastPeriodError, hostSat))
                {
                    return hostSat;
                }
                else if (!usesLastPeriodError && !hostSat.OcorreuErro)
                {
                    return hostSat;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the error state of every pooled host so all of them become eligible for
        /// GetSATDisponivel again.
        /// </summary>
        public static void RemoveErrorFromSatList()
        {
            foreach (HostSat hostSat in oListHostSAT)
            {
                hostSat.RemoveError();
            }
        }

        /// <summary>
        /// Sends the cancellation data together with the converted JSON row to the given host or,
        /// when it is null, to a host chosen by RequisitaRetornoPadrao. The default retornoSat is
        /// used when the reply has no ret_padrao; unless a JSON record came back with codRetorno 0,
        /// the row is saved with status "E".
        /// </summary>
        public RetornoPadrao CancelarUltimaVenda(CoreModels.RequestPayload.Cancelamento.DadosCancelamento dadosCancelamento1,
                                                Client.BMD.JsonTable jsonCancelamento,
                                                HostSat hostSat)
        {
            var dadosCancelamento = new Client.Common.External.Model.DadosCancelamentoSat();
            dadosCancelamento.DadosCancelamento = dadosCancelamento1;
            dadosCancelamento.Json = UtilCommon.ConvertObjectBMDjson2DSjson(jsonCancelamento);

            string conteudo = JsonSerializerHelper.Serialize(dadosCancelamento);
            var ret_concentrador_padrao = RequisitaRetornoPadrao(Client.Common.Models.MetodosSatDisponiveis.cancelarDadosUltimaVenda, conteudo, hostSat);
            var retornoSat = "000000" + "|" + "07000" + "|" + "Sem informações" + "|" + "|";
            if (UpdateJsonAfterSatIntegration(ret_concentrador_padrao, jsonCancelamento, ref retornoSat, "07000"))
            {
                jsonCancelamento.status = "E";
                jsonCancelamento.retornoSAT = retornoSat;
                _jsonDAL.Update(jsonCancelamento);
            }
            // RequisitaRetornoPadrao never returns null, so ret_padrao is read directly; it can
            // still be null when the reply carried none.
            return ret_concentrador_padrao.ret_padrao;
        }

        /// <summary>
        /// Requests a JSON record with gestaoJSON, so failing hosts are neither logged nor marked
        /// with errors; the converted result may be null when no host answered.
        /// </summary>
        public Client.BMD.JsonTable ConsultaJSON(CoreModels.RequestPayload.Consulta.DadosConsulta dadosConsulta,
                                                HostSat oHostSAT = null)
        {
            string conteudo = JsonSerializerHelper.Serialize(dadosConsulta);
            var ret_concentrador_json = RequisitaRetornoJSON(Client.Common.Models.MetodosSatDisponiveis.gestaoJSON, conteudo, oHostSAT);
            return UtilCommon.ConvertObjectDSjson2BMDjson(ret_concentrador_json);
        }

        /// <summary>
        /// An empty payload makes Post send no body; with consultarSat the host's error state
        /// follows the reply code.
        /// </summary>
        public ClienteModels.RetornoSat Consultar(HostSat hostSat = null)
        {
            return RequisitaRetornoSAT(Client.Common.Models.MetodosSatDisponiveis.consultarSat, "", hostSat);
        }

        /// <summary>
        /// The session number is matched against stored request records to find the serial of the
        /// device that handled it, and the query goes only to that device. When no record exists
        /// the serial is null and GetSAT searches the pool for a null serial; if no host matches, a
        /// communication error message is returned without any request.
        /// </summary>
        public ClienteModels.RetornoSat ConsultarNumeroSessao(int numeroSessao1)
        {
            var requisicaoSat = _requisicaoSATDAL.GetByNroSessao(numeroSessao1.ToString());

            string nSerieSat = null;
            if (requisicaoSat != null)
            {
                nSerieSat = requisicaoSat.nroSerieSAT;
            }


            var hostSat = GetSAT(nSerieSat);


            if (hostSat == null)
            {
                var bllproduto = new Client.BLL.Produtos.Sat(_logger, nameof(ConsultarNumeroSessao), "", _db);
                return bllproduto.RetornaMensagemComunicacaoSAT("SAT da transação de origem não encontrado, Nro Serie [" + nSerieSat + "] numeroSessao [" + numeroSessao1 + "]");
            }

            var dadosConsultarNumeroSessao = new Client.Common.External.Model.DadosConsultarNumeroSessaoSat()
            {
                NumeroSessao = numeroSessao1
            };

            string conteudo = JsonSerializerHelper.Serialize(dadosConsultarNumeroSessao);
            return RequisitaRetornoSAT(Client.Common.Models.MetodosSatDisponiveis.consultarNumeroSessao, conteudo, hostSat);
        }

        /// <summary>
        /// No host is passed, so the first available host is used; the activation code travels in
        /// the payload and is masked in the logs.
        /// </summary>
        public ClienteModels.RetornoSat ConsultarStatus(string codigoDeAtivacao1 = null)
        {
            var dadosConsultar = new Client.Common.External.Model.DadosConsultarStatusSat()
            {
                CodigoDeAtivacao = codigoDeAtivacao1
            };

            string conteudo = JsonSerializerHelper.Serialize(dadosConsultar);
            return RequisitaRetornoSAT(Client.Common.Models.MetodosSatDisponiveis.consultarStatus, conteudo);
        }

        /// <summary>
        /// Same flow as CancelarUltimaVenda with the sale payload and code "06099"; the result uses
        /// a null-conditional read of ret_padrao.
        /// </summary>
        public CoreModels.RetornoPadrao EnviarDadosVenda(parameters.DadosNFCe dadosVenda1,
                                                    Client.BMD.JsonTable jsonVenda,
                                                    HostSat hostSat)
        {
            var dadosVenda = new Client.Common.External.Model.DadosVendaSat();
            dadosVenda.DadosVenda = dadosVenda1;
            dadosVenda.Json = UtilCommon.ConvertObjectBMDjson2DSjson(jsonVenda);

            string conteudo = JsonSerializerHelper.Serialize(dadosVenda);
            var ret_concentrador_padrao = RequisitaRetornoPadrao(Client.Common.Models.MetodosSatDisponiveis.enviarDadosVenda, conteudo, hostSat);
            var retornoSat = "000000" + "|" + "06099" + "||" + "Sem informações" + "||";
            if (UpdateJsonAfterSatIntegration(ret_concentrador_padrao, jsonVenda, ref retornoSat, "06099"))
            {
                jsonVenda.status = "E";
                jsonVenda.retornoSAT = retornoSat;
                _jsonDAL.Update(jsonVenda);
            }
            return ret_concentrador_padrao?.ret_padrao;
        }

        /// <summary>
        /// Every DAL shares the given database context. The shared pool is loaded or refreshed
        /// during construction, which also sets the alias the static lookups read.
        /// </summary>
        public GerenciadorSat(Client.BMD.Context.ClientCoreDBContext db, Client.Common.Interfaces.ILoggerAdapter loggerAdapter)
        {
            _db = db;
            _errosSATDAL = new Client.DAL.ErrosSatDal(_db);
            _hostComunicacaoSATDAL = new Client.DAL.HostComunicacaoSatDal(_db);
            _configuracoesBLL = new ConfiguracoesBll(_db);
            _jsonDAL = new Client.DAL.JsonDal(_db);
            _requisicaoSATDAL = new Client.DAL.RequisicaoSatDal(_db);
            _logger = loggerAdapter;
            GetListHostSAT(_db);
        }

        /// <summary>
        /// Reloads the pool when the alias has not been set yet; otherwise returns the shared pool
        /// as it is.
        /// </summary>
        public ConcurrentList<HostSat> GetListSat()
        {
            if (oListHostSAT == null)
            {
                GetListHostSAT(_db);
            }
            return oListHostSAT;
        }

        /// <summary>
        /// The test runs on the given host or, when it is null, on a host chosen by
        /// RequisitaRetornoPadrao; testeFimAFim is not among the methods whose replies are saved as
        /// request records.
        /// </summary>
        public RetornoPadrao TesteFimAFim(string dadosVenda1, HostSat oHostSAT, string codigoDeAtivacao1 = null)
        {
            var dadosTesteFimAFimSat = new Client.Common.External.Model.DadosTesteFimAFimSat
            {
                codigoDeAtivacao = codigoDeAtivacao1,
                dadosVenda = dadosVenda1
            };

            string conteudo = JsonSerializerHelper.Serialize(dadosTesteFimAFimSat);
            
            var ret_concentrador_padrao = RequisitaRetornoPadrao(Client.Common.Models.MetodosSatDisponiveis.testeFimAFim, conteudo, oHostSAT);
            return ret_concentrador_padrao.ret_padrao;
        }
    }
}
