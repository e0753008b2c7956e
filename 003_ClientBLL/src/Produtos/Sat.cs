/*
 * Drives a SAT or MFe fiscal device for coupon sales, cancellations and maintenance commands. It
 * turns the device's pipe-separated replies into RetornoSat and RetornoPadrao results and stores
 * them in the JSON, history and pending-authorization tables. The constructor loads the
 * configuration, the emitter and the manufacturer library through Carrega_DLL and, for most APIs,
 * saves a JSON row whose session number becomes SessionGlobal. Public commands such as AtivarSAT
 * or BloquearSAT enter FilaRequisicaoSat, wait their turn, call SatDeviceDriver or MFe, leave the
 * queue and pass the raw reply to Free, which records it and calls Parse. EnviarDadosVenda and
 * CancelarUltimaVenda reserve their own session through CalculatesSession; when the reply is
 * missing, mismatched or still processing, they recover the outcome through session queries and
 * library reloads before TrataRetornoSAT or TrataRetornoSATCancelamento store it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Models;
using Client.BMD;
using Client.BMD.Context;
using Client.Common;
using Client.Common.Exceptions;
using Client.Common.External.Model;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using Client.DAL;
using Client.Tools.Extensions;
using Client.Tools.IO;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;

using static Client.Common.External.UtilTransformadores;

namespace Client.BLL.Produtos
{
    /// <summary>
    /// Methods here both read and replace the instance fields emissor, emitente, config, tableJson
    /// and SessionGlobal, so the order of calls on one instance decides which emitter,
    /// configuration and JSON row a later step sees.
    /// </summary>
    public class Sat : AbstractProduto
    {
        /// <summary>
        /// Relative path that ObterAssinaturaSAT sends as a GET, with the CNPJ and device serial
        /// serialized as the body, to look up the registered signature.
        /// </summary>
        private const string ApiUrlConsultaAssinatura = "api/CFeSATWebApi/GetAssinaturaSAT";
        /// <summary>
        /// ConsultarUltimaSessaoFiscal discards replies of five or fewer pipe-separated fields,
        /// because the sale and cancellation layouts in Parse need more fields to carry the coupon
        /// XML.
        /// </summary>
        private const int ExpectedSize = 5;
        /// <summary>
        /// Placed in the CCCC field of the simulated validation rejection that RunSimulations
        /// returns when the SimularErroValidacaoConteudo file exists.
        /// </summary>
        private const string TESTE_REJEICAO_CST = "1475";

        /// <summary>
        /// API name given to the constructor; GenerateThreadId appends it to every queue id, and
        /// Carrega_DLL uses it to decide whether to save a JSON row.
        /// </summary>
        private readonly string _api;
        private readonly ErrosSatDal _errosSATDAL;
        private readonly FabricantesAutorizadosDal _fabricantesAutorizadosdal;
        /// <summary>
        /// Filled once in the constructor: for each ConsultarUltimaSessaoFiscalMetodo it holds the
        /// layout name Parse should use and the two-digit prefix the returned EEEEE code must start
        /// with.
        /// </summary>
        private readonly IReadOnlyDictionary<ConsultarUltimaSessaoFiscalMetodo, Tuple<string, string>> _parseRetornoConsultarUltimaSessaoFiscalMetodo;
        /// <summary>
        /// Canned last-session reply set by RunSimulations just before it throws in homologation;
        /// ConsultarUltimaSessaoFiscal returns it once and clears it, so only the recovery that
        /// follows that throw sees it.
        /// </summary>
        private string _consultarUltimaSessaoFiscalMock;
        /// <summary>
        /// JSON row created by GravaJson; Free writes every raw reply except ExtrairLogs into it,
        /// and TesteFimAFim stores the key and URL in it. It stays null while GravaJson has not
        /// run, which happens when the constructor receives one of the four skipped API names.
        /// </summary>
        private Client.BMD.JsonTable tableJson;

        protected readonly AutorizacoesPendentesDal _autorizacoesPendentesDAL;
        protected readonly HistoricoJsonDal _historicoJsonDAL;
        protected readonly JsonDal _jsonDAL;
        protected readonly ModeloSatBll _modeloSATBLL;
        /// <summary>
        /// Configuration read in Carrega_DLL and read again there on every library reload; it
        /// decides the manufacturer, model, activation code and fixed signature, and
        /// AssociarAssinatura replaces it with a fresh copy before saving.
        /// </summary>
        protected Client.BMD.Configuracoes config;

        /// <summary>
        /// Parses to 6000. Codes from AutorizadoSat to AutorizadoSat + 99 (6000 to 6099) count as
        /// sale replies; for example "06010" parses to 6010 and falls inside that range.
        /// </summary>
        private readonly int AutorizadoSat = int.Parse("06000");
        /// <summary>
        /// Parses to 7000; codes 7000 to 7099 count as cancellation replies in
        /// Consulta_Sessao_Timeout and CancelarUltimaVenda.
        /// </summary>
        private readonly int CanceladoSat = int.Parse("07000");
        /// <summary>
        /// Result of CarregaDllFabricante, exposed by Utiliza_SAT and used by CheckIfIsInitialized;
        /// it starts true and is false after loading when neither SAT nor MFe mode applies.
        /// </summary>
        private bool bUtiliza_SAT = true;
        /// <summary>
        /// Layout version of the configured SAT model; it is sent as the XML schema version and its
        /// digits decide whether the last-fiscal-session command may be used.
        /// </summary>
        private string versaoLayout = string.Empty;
        protected string _versaoLayout = string.Empty;

        /// <summary>
        /// The DAL and BLL objects must exist before Carrega_DLL runs, because it reads
        /// configuration and the SAT model and may save a JSON row through _jsonDAL.
        /// </summary>
        public Sat(ILoggerAdapter logger, string sAPI, string sDados_Recebidos, ClientCoreDBContext db) : base(db, logger)
        {
            _configuracoesBLL = new ConfiguracoesBll(_db);
            _modeloSATBLL = new ModeloSatBll(_db);
            _fabricantesAutorizadosdal = new FabricantesAutorizadosDal(_db);
            _historicoJsonDAL = new HistoricoJsonDal(_db);
            _autorizacoesPendentesDAL = new AutorizacoesPendentesDal(_db);
            _jsonDAL = new JsonDal(_db);
            _errosSATDAL = new ErrosSatDal(_db);

            _logger = logger;
            // The parse table is built before Carrega_DLL so that it is ready for any later
            // command on this instance.
            _parseRetornoConsultarUltimaSessaoFiscalMetodo = InitilializeParseRetornoConsultarUltimaSessaoFiscalMetodo();
            Logger = logger;
            _api = sAPI;
            // Runs last: it sets config, emissor, versaoLayout and the library state and, unless
            // sAPI is one of the skipped names, creates tableJson and SessionGlobal.
            Carrega_DLL(sAPI, sDados_Recebidos);
        }

        /// <summary>
        /// Session number sent with the maintenance commands; GravaJson sets it, ObterAssinaturaSAT
        /// reads it again from the session source, and the sale and cancellation paths use their
        /// own session instead.
        /// </summary>
        public int SessionGlobal { get; set; }

        /// <summary>
        /// Builds a sample coupon for the current emitter and sends it through the device's
        /// end-to-end test; when the test code is 09000 it fills key, series, compressed XML and
        /// URL and stores them in tableJson.
        /// </summary>
        public RetornoPadrao TesteFimAFim(string codigoDeAtivacao)
        {
            DateTime now = DateTime.Now;
            // Uses the first emitter returned by GetEmissores rather than the principal emitter
            // used by CarregaEmissor.
            var em = _emitBLL.GetEmissores()[0];
            string cnpj = em.CNPJ;
            DadosEmissor emissor = JsonSerializerHelper.Deserialize<DadosEmissor>(em.dadosEmissor);
            // In homologation this may overwrite the emitter data or swap in another emitter, and
            // the CNPJ it returns is the one stamped on the sample coupon.
            string cnpjCliente = ChangeDadosEmissorHomologacao(ref emissor, cnpj);

            CompletarIEComZerosAEsquerda(ref emissor);
            GetRealCNPJ_SH(ref emissor);

            // The sample sale comes from JsonFake.FromCfe; only its CNPJ, software-house CNPJ and
            // signature are replaced here.
            DadosNFCe cfeFake = JsonSerializerHelper.Deserialize<MidaZa.Domain.Models.RequestPayload.Autorizacao.DadosCfe>(Client.Common.Fake.JsonFake.FromCfe);
            cfeFake.CNPJ = cnpjCliente;

            // Copies the adjusted DadosEmissor into the MidCadastro shape that
            // XmlSat.MontaXmlVenda expects for the issuer block.
            var emissorObj = new MidCadastro
            {
                Bairro = emissor.Bairro,
                Cep = emissor.Cep,
                Cnae = emissor.CNAE,
                CnpjCpf = emissor.CnpjCpf,
                CodMunicipioIbge = emissor.CodMunicipioIBge,
                Complemento = emissor.Complemento,
                Ddd = emissor.DDD,
                DescMunicipio = emissor.DescMunicipio,
                InscrEstadual = emissor.InscrEstadual,
                InscrMunicipal = emissor.InscrMunicipal,
                Logradouro = emissor.Logradouro,
                LxCrt = emissor.CRT,
                Numero = emissor.Numero,
                RazaoSocialNomeCompleto = emissor.RazaoSocial,
                Telefone = emissor.Telefone,
                Uf = emissor.UF
            };

            cfeFake.CNPJ_Software_House = emissor.CNPJ_Software_House;
            // A signature fixed in the configuration wins here unless homologation with the fiscal
            // integrator applies to one of the two manufacturer values tested in
            // DefineAssinaturaSat.
            cfeFake.SignAC = DefineAssinaturaSat(config, emissor);

            // Applied after the MidCadastro copy, so only the XML's issuer IE is padded and the
            // DadosEmissor object keeps its value.
            emissorObj.InscrEstadual = AjustaIeParaSatIntegrador(emissor, emissorObj.InscrEstadual);
            var montaXMLParams = new Client.Common.External.Model.DadosMontagemXmlAutorizacao();
            montaXMLParams.DadosPDV = cfeFake;
            montaXMLParams.DadosEmissor = emissorObj;
            montaXMLParams.RespTecnico = null;
            montaXMLParams.VersaoSchema = versaoLayout;
            montaXMLParams.VersaoQRCode = "";
            montaXMLParams.UtilizaSat = true;

            // The XML is built before the queue is entered, so a slow build never holds the device
            // from other requests.
            string s_Dados_Enviados = XmlSat.MontaXmlVenda(montaXMLParams);
            string t_XML_Gerado = $"Usando Session={SessionGlobal} Tempo Geração XML={InfrastructureUtil.Tempo_Processamento(now)}";
            _logger.LogAsInformation(t_XML_Gerado, s_Dados_Enviados);
            // Only a parsing error is reported here; a non-empty text becomes an ERRO_SCHEMA_CFE
            // result and the device is never contacted.
            string validScmea = Valida_Schema_NFCe(s_Dados_Enviados);
            RetornoPadrao retornoAutorizcao = new RetornoPadrao();

            if (!string.IsNullOrEmpty(validScmea))
            {
                retornoAutorizcao.cStat = msgErros.RetornaCodErro(CodigosErro.ERRO_SCHEMA_CFE);
                retornoAutorizcao.xMotivo = msgErros.RetornaDescErro(CodigosErro.ERRO_SCHEMA_CFE) + validScmea;
                return retornoAutorizcao;
            }

            bool bLog = true;
            bool bFilaFull = true;

            // The id holds the time to the second, the default value 30 and the API name, and it
            // identifies this request in FilaRequisicaoSat.
            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                // AguardaMinhaVez returns false when the turn is not granted; the method then
                // answers busy without contacting the device.
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    retornoAutorizcao = RetornaMensagemComunicacaoPadrao("Não foi possivel acessar aparelho, outra transação em processamento");
                    return retornoAutorizcao;
                }

                string retorno_SAT = "";

                // UtilizaSAT is true in both SAT and MFe mode, so the MFe branch runs only when
                // the configuration is not SAT, the emitter is missing, or
                // Utiliza_Integrador_Sefaz is neither 0 nor 1.
                if (UtilizaSAT(emissor, config))
                {
                    // An empty argument falls back to the activation code stored in the
                    // configuration.
                    var codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;

                    retorno_SAT = (string)SatDeviceDriver.TesteFimAFim(SessionGlobal, codigoAtivacao, s_Dados_Enviados);
                }
                else
                {
                    retorno_SAT = MFe.TesteFimAFim(SessionGlobal, string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao, s_Dados_Enviados);
                }

                _logger.LogAsInformation($"Retorno SAT {retorno_SAT}", "TesteFimAFim");

                // The queue is left as soon as the device answers, before parsing; clearing
                // bFilaFull keeps the finally block from leaving it a second time.
                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;

                // Free first writes the raw text into tableJson and then parses it with the
                // TesteFimAFim layout, where index 5 is Base64-decoded into the coupon XML.
                Client.Common.External.Model.RetornoSat ret_sat = Free("TesteFimAFim", retorno_SAT);
                string SideCarCFe = string.Empty;
                string ret_sat_mensagem = string.Empty;

                // With CCCC "0000" the return code written into SideCarCFe is EEEEE itself, so
                // SideCarCFe is empty only when the device sent no code.
                ret_sat.mensagem = Descricao_Erros_SAT(ret_sat.mensagem, ret_sat.EEEEE, ret_sat.cod, ref ret_sat_mensagem, ref SideCarCFe, "0000");

                retornoAutorizcao.NumeroSessao = SessionGlobal.ToString();
                retornoAutorizcao.cStat = ret_sat.EEEEE;
                retornoAutorizcao.xMotivo = ret_sat.mensagem;
                retornoAutorizcao.Cod = ret_sat.cod;
                retornoAutorizcao.MensagemSEFAZ = ret_sat.mensagemSEFAZ;

                if (!string.IsNullOrEmpty(SideCarCFe))
                {
                    // Padding to at least five characters makes the Substring safe: "CFe3521…"
                    // loses its first three characters, while an empty key becomes five spaces and
                    // then trims to "".
                    var chaveConsulta = ret_sat.chaveConsulta.PadLeft(5, ' ');
                    retornoAutorizcao.chNFe = chaveConsulta.Substring(3, chaveConsulta.Length - 3).Trim();
                    retornoAutorizcao.ValorTotalCFe = ret_sat.valorTotalCFe;

                    var timeZone = DateTime.Now.ToString("zzz");

                    if (!string.IsNullOrEmpty(ret_sat.timeStamp))
                    {
                        // The fourteen-digit timestamp YYYYMMDDhhmmss becomes YYYY-MM-DDThh:mm:ss
                        // followed by the local offset taken from the zzz format, such as -03:00.
                        retornoAutorizcao.dhRetorno = ret_sat.timeStamp.Substring(0, 4) + "-" + ret_sat.timeStamp.Substring(4, 2) + "-" + ret_sat.timeStamp.Substring(6, 2) + "T" + ret_sat.timeStamp.Substring(8, 2) + ":" + ret_sat.timeStamp.Substring(10, 2) + ":" + ret_sat.timeStamp.Substring(12, 2) + timeZone;
                    }
                }
                else
                {
                    // Without a return code the whole result is replaced by a communication error
                    // carrying the parsed message, discarding the fields set above.
                    retornoAutorizcao = msgErros.RetornaErro(CodigosErro.ERRO_COMUNICACAO, ret_sat.mensagem);
                }

                if (string.IsNullOrEmpty(retornoAutorizcao.dhRetorno))
                {
                    // Ensures every answer carries a time, even when the device gave no timestamp
                    // or the error result above replaced the object.
                    retornoAutorizcao.dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                }

                // Only test code 09000 fills the coupon details; any other code returns just the
                // status fields.
                if (ret_sat.EEEEE == "09000")
                {
                    var
                        xSideCar = "";

                    // The decoded coupon XML holds the device serial inside its ide section.
                    var side = GetConteudoTag(ret_sat.arquivoCFeBase64, "ide");
                    retornoAutorizcao.nSerieSAT = GetConteudoTag(side, "nserieSAT");
                    retornoAutorizcao.XmlCompactado = ret_sat.arquivoCFeBase64.EncodeToZIP();
                    // The URL fields are joined with pipes: key, timestamp, total, buyer document
                    // and QR signature; the document field stays empty for this test coupon.
                    retornoAutorizcao.xUrlDanfe = ret_sat.chaveConsulta + "|" + ret_sat.timeStamp + "|" + ret_sat.valorTotalCFe + "|" + xSideCar + "|" + ret_sat.assinaturaQRCOD;
                    tableJson.URL_Autorizacao = retornoAutorizcao.xUrlDanfe;
                    tableJson.chave_Autorizacao = retornoAutorizcao.chNFe;

                    if (!string.IsNullOrEmpty(retornoAutorizcao.chNFe))
                    {
                        // "CFe" is removed and anything past 44 characters is cut, so the stored
                        // key keeps at most 44 characters even if the earlier substring left a
                        // prefix.
                        retornoAutorizcao.chNFe = retornoAutorizcao.chNFe.Replace("CFe", "");
                        if (retornoAutorizcao.chNFe.Length > 44)
                        {
                            retornoAutorizcao.chNFe = retornoAutorizcao.chNFe.Substring(0, 44);
                        }

                        tableJson.chave_Autorizacao = retornoAutorizcao.chNFe;
                    }

                    // Saves the URL and key written into this instance's JSON row.
                    _jsonDAL.Update(tableJson);
                }
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "TesteFimAFim");
                // The result carries the exception text as a communication error, and bLog is
                // cleared because the catch has already logged the failure.
                retornoAutorizcao = RetornaExceptionComunicacaoPadrao(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", retornoAutorizcao);
                }
            }

            return retornoAutorizcao;
        }

        /// <summary>
        /// Changes the activation code on the device; opcao, the new code and its confirmation pass
        /// through unchanged, and an empty current code falls back to the configured one.
        /// </summary>
        public Client.Common.External.Model.RetornoSat TrocarCodigoDeAtivacao(int opcao, string novoCodigo, string confNovoCodigo, string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            Client.Common.External.Model.RetornoSat ret_sat = null;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    // A refused turn returns a RetornoSat marked for contingency with the busy
                    // message, without contacting the device.
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                if (UtilizaSAT(emissor, config))
                {
                    var codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;
                    retorno_SAT = (string)SatDeviceDriver.TrocarCodigoDeAtivacao(SessionGlobal, codigoAtivacao, opcao, novoCodigo, confNovoCodigo);
                }
                else
                {
                    retorno_SAT = MFe.TrocarCodigoDeAtivacao(SessionGlobal, string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao, opcao, novoCodigo, confNovoCodigo);
                }

                // The queue is released before the reply is logged and parsed, with the flag
                // cleared so the finally block does not release it twice.
                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;

                _logger.LogAsInformation($"Retorno SAT {retorno_SAT}", "TrocarCodigoDeAtivacao");

                // Parsed with the five-field common layout: session, EEEEE, message, cod and SEFAZ
                // message.
                ret_sat = Free("TrocarCodigoDeAtivacao", retorno_SAT);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "TrocarCodigoDeAtivacao");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Reports what CarregaDllFabricante decided when the instance was built; it is not
        /// refreshed by later reloads unless Carrega_DLL runs again.
        /// </summary>
        public bool Utiliza_SAT => bUtiliza_SAT;

        /// <summary>
        /// Returns true only when the caller asks for it, the principal emitter is in homologation
        /// and the MC042 file simulation says so on this call.
        /// </summary>
        public bool VerifySimulationInHomologacao(bool checkSimulation)
        {
            if (!checkSimulation) return false;

            var empBll = new EmissorPrincipalBll(_db);
            var conf = empBll.GetEmissorPrincipal();
            var dadosEmissor = new EmitBll(_db).GetEmitByCNPJ(conf.CNPJ);

            // The flag is read from the stored emitter JSON; any value that Convert.ToBoolean
            // reads as false ends the check here.
            if (!Convert.ToBoolean(JsonSerializerHelper.Deserialize<DadosEmissor>(dadosEmissor.dadosEmissor).Ambiente_Homologacao))
            {
                return false;
            }

            return CheckConsultationSimulation();
        }

        /// <summary>
        /// Static, so every instance in the process shares it; CalculatesSession and GravaJson hold
        /// it while reading a session number and saving the row that records it.
        /// </summary>
        private static readonly object oLock = new object();

        /// <summary>
        /// Static call counter for the MC042 simulation, shared by all instances and never reset.
        /// </summary>
        private static int
            teste_MC042 = 0;

        /// <summary>
        ///     Simula Mc042
        /// </summary>
        /// <returns></returns>
        private static bool CheckConsultationSimulation()
        {
            // Without MC042.txt in the working directory the simulation is off and the counter is
            // left untouched.
            var file = PathExtensions.CombineOSPlatform(AppDirectories.WorkingDirectoryFullPath, "MC042.txt");
            if (!File.Exists(file)) return false;
            teste_MC042++;
            // Alternates per call while the file exists: the first call makes the counter 1 and
            // returns false, the second makes it 2 and returns true.
            return teste_MC042 % 2 == 0;
        }

        /// <summary>
        /// Builds a comparison key for the buyer block: the first non-empty of CPF, CNPJ and
        /// idEstrangeiro, followed by the IE. A block with CPF "123" and no IE gives "123".
        /// </summary>
        private static string CNPJCPFDestinatario(string xml)
        {
            string documento = GetConteudoTag(xml, "CPF");
            if (string.IsNullOrEmpty(documento))
            {
                documento = GetConteudoTag(xml, "CNPJ");
            }

            if (string.IsNullOrEmpty(documento))
            {
                documento = GetConteudoTag(xml, "idEstrangeiro");
            }

            documento += GetConteudoTag(xml, "IE");
            return documento;
        }

        /// <summary>
        /// Compares the chCanc attribute of infCFe in both XMLs after removing "CFe"; two XMLs that
        /// both lack the attribute compare equal.
        /// </summary>
        private static bool CompareChaveJsonUltimaSessaoFiscal(string jsonReturn, string jsonSat)
        {
            string chaveRetorno = GetConteudoAtributo(GetConteudoTag(jsonReturn, "infCFe"), "chCanc").Replace("CFe", "");
            string chaveSat = GetConteudoAtributo(GetConteudoTag(jsonSat, "infCFe"), "chCanc").Replace("CFe", "");
            return string.Equals(chaveRetorno, chaveSat);
        }

        /// <summary>
        /// Returns true only when buyer, items and payments match in count, order and the fields
        /// checked; any difference returns false at once.
        /// </summary>
        private static bool CompareContentJsonUltimaSessaoFiscal(string xmlReturn, string xmlSat)
        {
            string destinatarioRetorno = CNPJCPFDestinatario(GetConteudoTag(xmlReturn, "dest"));
            string destinatarioSat = CNPJCPFDestinatario(GetConteudoTag(xmlSat, "dest"));
            if (!string.Equals(destinatarioRetorno, destinatarioSat))
            {
                return false;
            }

            // Items are compared position by position, so the same items in another order count as
            // a mismatch.
            List<string> itensRetorno = GetConteudoTagToList(xmlReturn, "det").ToList();
            List<string> itensSat = GetConteudoTagToList(xmlSat, "det").ToList();
            if (itensRetorno.Count != itensSat.Count)
            {
                return false;
            }

            for (int i = 0; i < itensRetorno.Count; i++)
            {
                // Product descriptions must be identical strings, including case and spacing.
                string produtoRetorno = GetConteudoTag(itensRetorno[i], "xProd");
                string produtoSat = GetConteudoTag(itensSat[i], "xProd");
                if (produtoRetorno != produtoSat)
                {
                    return false;
                }

                // A value that fails to parse becomes 0, so two unparsable prices compare equal.
                double.TryParse(GetConteudoTag(itensRetorno[i], "vUnCom"), out double valorRetorno);
                double.TryParse(GetConteudoTag(itensSat[i], "vUnCom"), out double valorSat);
                if (valorRetorno != valorSat)
                {
                    return false;
                }
            }

            // Payment entries are matched the same way: equal count first, then each position in
            // order.
            List<string> pagamentosRetorno = GetConteudoTagToList(xmlReturn, "MP").ToList();
            List<string> pagamentosSat = GetConteudoTagToList(xmlSat, "MP").ToList();
            if (pagamentosRetorno.Count != pagamentosSat.Count)
            {
                return false;
            }

            for (int i = 0; i < pagamentosRetorno.Count; i++)
            {
                // The payment method codes must match at each position.
                string meioRetorno = GetConteudoTag(pagamentosRetorno[i], "cMP");
                string meioSat = GetConteudoTag(pagamentosSat[i], "cMP");
                if (meioRetorno != meioSat)
                {
                    return false;
                }

                double.TryParse(GetConteudoTag(pagamentosRetorno[i], "vUnCom"), out double valorRetorno);
                double.TryParse(GetConteudoTag(pagamentosSat[i], "vUnCom"), out double valorSat);
                if (valorRetorno != valorSat)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// SAT mode needs the configuration set to SAT and an emitter; in homologation it is on
        /// unless the integrator is used there, in production only when the integrator flag is 0.
        /// </summary>
        private static bool GetUtilizarSat(DadosEmissor emissor, Client.BMD.Configuracoes config)
        {
            if (config.utilizaSAT != Convert.ToInt16(TipoSolicitacaoVenda.SAT))
            {
                return false;
            }

            if (emissor == null)
            {
                return false;
            }

            if (emissor.Ambiente_Homologacao.IsHmlEnvironment())
            {
                // In homologation the integrator path is taken only when both the emitter flag and
                // the configuration's UtilizaIntegradorHomol agree; GetUtilizarSatMFe is true in
                // exactly that case.
                if (emissor.Utiliza_Integrador_Sefaz == 1 && config.UtilizaIntegradorHomol)
                {
                    return false;
                }

                return true;
            }

            return emissor.Utiliza_Integrador_Sefaz == 0;
        }

        /// <summary>
        /// Returns (true, message) for an empty array, a blank first field or a single field, and
        /// (false, null) otherwise. "Erro" alone gives (true, "Erro"); an empty reply split into
        /// [""] gives (true, "").
        /// </summary>
        private static (bool, string) HasErrorMessage(string tipo, string[] retorno)
        {
            // The message joins all fields with spaces, and falls back to a fixed text naming the
            // command only when the array has no elements.
            string mensagem = retorno.Length != 0
                ? string.Join(' ', retorno)
                : "O comando " + tipo + " não obteve retorno. Erro de comunicação com o SAT.";

            if (retorno.Length == 0)
            {
                return (true, mensagem);
            }

            if (string.IsNullOrWhiteSpace(retorno[0]))
            {
                return (true, mensagem);
            }

            if (retorno.Length == 1)
            {
                return (true, retorno[0]);
            }

            return (false, null);
        }

        /// <summary>
        /// Sale sessions must carry codes starting with "06" and cancellations codes starting with
        /// "07"; the names select the matching Parse layout.
        /// </summary>
        private static IReadOnlyDictionary<ConsultarUltimaSessaoFiscalMetodo, Tuple<string, string>> InitilializeParseRetornoConsultarUltimaSessaoFiscalMetodo()
        {
            return new Dictionary<ConsultarUltimaSessaoFiscalMetodo, Tuple<string, string>>
            {
                { ConsultarUltimaSessaoFiscalMetodo.EnviarDadosVenda, Tuple.Create("EnviarDadosVenda", "06") },
                { ConsultarUltimaSessaoFiscalMetodo.CancelarUltimaVenda, Tuple.Create("CancelarUltimaVenda", "07") }
            };
        }

        /// <summary>
        /// Reads DadosFixos plus the manufacturer name plus .txt from the working directory and
        /// splits it on '|'; it returns null when the file is missing.
        /// </summary>
        private static string[] LerDadosFixosEmissorMFE(Fabricante fabricante)
        {
            string[] dados = null;
            string arquivo = PathExtensions.CombineOSPlatform(AppDirectories.WorkingDirectory, $"DadosFixos{fabricante}.txt");
            if (File.Exists(arquivo))
            {
                dados = File.ReadAllText(arquivo).Split('|');
            }

            return dados;
        }

        /// <summary>
        /// Overwrites IE, software-house CNPJ, emitter CNPJ and signature with fixed values;
        /// ChangeDadosEmissorHomologacao calls SetDadosFixoEmissorMFE right after, so a DadosFixos
        /// file can replace any of them.
        /// </summary>
        private static void SetDadosEmissorCSDevicesMFE(ref DadosEmissor emissor)
        {
            emissor.InscrEstadual = "1234567890";
            emissor.CNPJ_Software_House = "10615281000140";
            emissor.CnpjCpf = "30832338000170";
            emissor.SignAC = "CODIGO DE VINCULACAO AC DO MFE-CFE";
        }

        private static void SetDadosEmissorElginMFE(ref DadosEmissor emissor)
        {
            emissor.InscrEstadual = "001234567890";
            emissor.CNPJ_Software_House = "10615281000140";
            emissor.CnpjCpf = "14200166000166";
            emissor.SignAC = "CODIGO DE VINCULACAO AC DO MFE-CFE";
        }

        /// <summary>
        /// Unlike the other two setters, this one leaves SignAC as it was.
        /// </summary>
        private static void SetDadosEmissorTancaMFE(ref DadosEmissor emissor)
        {
            emissor.InscrEstadual = "562377111111";
            emissor.CNPJ_Software_House = "16716114000172";
            emissor.CnpjCpf = "08723218000186";
        }

        /// <summary>
        /// Applies the file fields in the order IE, software-house CNPJ, emitter CNPJ, signature; a
        /// file "A|B" sets only IE and software-house CNPJ and keeps the rest.
        /// </summary>
        private static void SetDadosFixoEmissorMFE(ref DadosEmissor emissor, Fabricante fabricante)
        {
            string[] dados = LerDadosFixosEmissorMFE(fabricante);
            if (dados == null)
            {
                return;
            }

            // Split always yields at least one element, so an empty file sets the IE to "".
            emissor.InscrEstadual = dados.Length != 0 ? dados[0] : emissor.InscrEstadual;
            emissor.CNPJ_Software_House = dados.Length > 1 ? dados[1] : emissor.CNPJ_Software_House;
            emissor.CnpjCpf = dados.Length > 2 ? dados[2] : emissor.CnpjCpf;
            emissor.SignAC = dados.Length > 3 ? dados[3] : emissor.SignAC;
        }

        /// <summary>
        /// Thin wrapper so the methods here share AbstractIntegradorFiscal's rule for the fiscal
        /// integrator.
        /// </summary>
        private static bool UsaIntegradorFiscal(DadosEmissor emissor, Client.BMD.Configuracoes config)
        {
            return AbstractIntegradorFiscal.UsaIntegradorFiscal(emissor, config);
        }

        /// <summary>
        /// Reserves a session number for a sale or cancellation and records it in a JSON row,
        /// creating the row when none is given; it returns the saved or updated row.
        /// </summary>
        private Client.BMD.JsonTable CalculatesSession
        (
            Client.BMD.JsonTable json,
            string api,
            short? numeroCaixa,
            string protocolo,
            string msgRetornoSAT,
            bool createNewJson
        )
        {
            // A new row starts with status "E", the given protocol, and the register number as
            // text in serie (empty when no register number is given).
            if (json == null)
            {
                string serie = "";

                if (numeroCaixa.HasValue)
                {
                    serie = numeroCaixa.Value.ToString();
                }

                json = new Client.BMD.JsonTable
                {
                    jsonRecebido = "",
                    data = DateTime.Now,
                    API = api,
                    serie = serie,
                    status = "E",
                    protocolo = protocolo
                };
            }

            // Reading the session and saving the row happen under the shared lock, so another
            // instance cannot run its own read and save between them.
            lock (oLock)
            {
                int session = _jsonDAL.GetSession();
                json.Session = session;

                // The placeholder reply starts with the six-digit session: session 4271 plus
                // "|06099||Erro desconhecido na emissão.||" gives "004271|06099||Erro desconhecido
                // na emissão.||". It stays until TrataRetornoSAT overwrites retornoSAT.
                json.retornoSAT = session.ToString().PadLeft(6, '0') + msgRetornoSAT;

                // With createNewJson the id is reset to 0 so the row is inserted as new, and the
                // stored copy is returned; otherwise the given row is updated in place.
                if (createNewJson)
                {
                    json.Id_json = 0;
                    return _jsonDAL.SaveAndRetrieve(json);
                }

                _jsonDAL.Update(json);
                return json;
            }
        }

        /// <summary>
        /// Loads configuration, the SAT model and its layout version, the emitter if not yet set,
        /// and the manufacturer library; then it saves a JSON row unless the API manages its own.
        /// </summary>
        private void Carrega_DLL(string sAPI, string sDados_Recebidos)
        {
            config = _configuracoesBLL.GetConfiguracoes();
            var modeloSAT = _modeloSATBLL.Get(config.modeloSAT);
            versaoLayout = modeloSAT.Versao_layout;

            // config must already be set, because CarregaEmissor reads its homologation flags.
            if (emissor == null) emissor = CarregaEmissor();

            bUtiliza_SAT = CarregaDllFabricante(config, emissor, modeloSAT.Nome_Modelo);

            // Sales and cancellations reserve their session through CalculatesSession, and library
            // reloads pass Carrega_DLL_MC042, so these names neither create a row nor change
            // SessionGlobal and tableJson.
            if (sAPI != "Autoriza_NFCe" && sAPI != "Cancela_NFCe" && sAPI != "Carrega_DLL_MC042" && sAPI != "Consulta_Protocolo")
            {
                GravaJson(sDados_Recebidos, sAPI);
            }
        }

        /// <summary>
        /// Returns false when neither SAT nor MFe mode applies, and true when the library is
        /// already loaded, when the manufacturer needs none, or after loading it.
        /// </summary>
        private bool CarregaDllFabricante(Client.BMD.Configuracoes config, DadosEmissor emissor, string nomeModelo)
        {
            if (!UtilizaSAT(emissor, config))
            {
                return false;
            }

            // SatDeviceDriver keeps its state across instances, so a loaded library is reused; a
            // reload therefore needs Unload before Carrega_DLL.
            if (SatDeviceDriver.Initialized)
            {
                return true;
            }

            if (config.fabricante == Convert.ToInt32(Fabricante.GPE))
            {
                //GPE não carrega Lib
                return true;
            }

            // The stored integer goes through its text form; a number with no named member still
            // parses into a numeric enum value.
            var fabricante = Enum.Parse<Fabricante>(config.fabricante.ToString());
            // The MFe flag tells the driver which variant of the manufacturer library to load.
            var bMFe = GetUtilizarSatMFe(emissor, config);

            _logger.LogAsTrace($"Carregamento da biblioteca | Fabricante:{NomeFabricante.RetornaNomeFabricante(config.fabricante)} | Modelo:{nomeModelo} | MFe:{bMFe}");

            SatDeviceDriver.Load(fabricante, nomeModelo, bMFe);

            _logger.LogAsTrace("Caminho da biblioteca do fabricante=" + SatDeviceDriver.LibraryPath);

            return true;
        }

        /// <summary>
        ///     Método para Carregar o Emissor
        /// </summary>
        /// <returns></returns>
        private DadosEmissor CarregaEmissor()
        {
            // Starts from the principal emitter and returns null when no emitter row exists for
            // its CNPJ.
            var empBll = new EmissorPrincipalBll(_db);
            var principal = empBll.GetEmissorPrincipal();
            var em = _emitBLL.GetEmitByCNPJ(principal.CNPJ);

            if (em == null)
            {
                return null;
            }

            var ret = JsonSerializerHelper.Deserialize<DadosEmissor>(em.dadosEmissor);
            // Ajustando emit para ambiente Homolog
            if (!ret.Ambiente_Homologacao.IsHmlEnvironment())
            {
                // Outside homologation, or when the integrator is not used there, the principal
                // emitter's data is returned unchanged.
                return ret;
            }

            if (!config.UtilizaIntegradorHomol)
            {
                return ret;
            }

            if (config.fabricante == Convert.ToInt32(Fabricante.GPE))
            {
                // GPE sempre nfce autorizada e fixo emissor
                return ret;
            }

            // Uses the first SAT model of the configured manufacturer; its homologation CNPJ
            // selects the emitter whose data replaces the principal one.
            var modelosSats = new ModeloSatBll(_db);
            var modeloSats = modelosSats.GetByFabricante(config.fabricante);

            var modelo = modeloSats.FirstOrDefault();
            var cnpj =
            modelo?.CNPJ_Fabricante_Homol;

            //procuro os dados do fabricante por esse CNPJ
            em = _emitBLL.GetEmitByCNPJ(cnpj);
            ret = JsonSerializerHelper.Deserialize<DadosEmissor>(em.dadosEmissor);

            return ret;
        }

        /// <summary>
        /// Only for the single manufacturer value tested and only with the fiscal integrator, an IE
        /// shorter than 12 characters is left-padded with zeros: "12345" becomes "000000012345".
        /// </summary>
        private void CompletarIEComZerosAEsquerda(ref DadosEmissor emissor)
        {
            if (config.fabricante != Convert.ToInt32(Fabricante.TanCa))
            {
                return;
            }

            if (!AbstractIntegradorFiscal.UsaIntegradorFiscal(emissor, config))
            {
                return;
            }

            if (emissor.InscrEstadual.Length < 12)
            {
                emissor.InscrEstadual = emissor.InscrEstadual.PadLeft(12, '0');
            }

            return;
        }

        /// <summary>
        /// Asks the device what happened to sessionConsulta and, when the reply is a sale or
        /// cancellation code for that same session, stores and returns it; in every other case it
        /// returns null so the caller keeps trying.
        /// </summary>
        private RetornoPadraoConcentradorSat Consulta_Sessao_Timeout
        (
            string sTipo,
            int sessionConsulta,
            string xmlSAT,
            string email,
            Client.BMD.JsonTable json,
            ref bool bAtualiza_Tabelas
        )
        {
            RetornoPadraoConcentradorSat jsonToReturn = null;

            //criado para so verificar sessão e nao ficar em loop infinito
            string strRetorno_SAT = ConsultarNumeroSessaoSemConverter(sessionConsulta, false);
            // With colocaNaFila false the query skips the queue, because the callers already hold
            // it; that path also runs GravaJson, which replaces tableJson and SessionGlobal before
            // Free writes the reply there.
            RetornoSat ret_sat = Free(sTipo, strRetorno_SAT);
            _logger.LogAsInformation("Retorno=", ret_sat);
            int iSession_Retorno_SAT;
            // A session field that fails to parse becomes 0, which never equals a positive session
            // and therefore returns null.
            _ = int.TryParse(ret_sat.numeroSessao, out iSession_Retorno_SAT);
            if (iSession_Retorno_SAT != sessionConsulta)
            {
                _logger.LogAsInformation($"Session enviada={sessionConsulta} Session Retorno={iSession_Retorno_SAT}");
                return null;
            }
            int iRetorno_SAT;
            _ = int.TryParse(ret_sat.EEEEE, out iRetorno_SAT);
            // A blank code means the device has no outcome to report yet.
            if (string.IsNullOrWhiteSpace(ret_sat.EEEEE))
            {
                return null;
            }

            // A code from 6000 to 6099 is stored as a sale; createNewJson is true, so
            // TrataRetornoSAT first looks for an existing note before inserting.
            if (iRetorno_SAT >= AutorizadoSat && iRetorno_SAT <= (AutorizadoSat + 99))
            {
                jsonToReturn = TrataRetornoSAT(emissor.CnpjCpf, ret_sat, strRetorno_SAT, xmlSAT, email, json, ref bAtualiza_Tabelas, true);
            }

            // A code from 7000 to 7099 is stored as a cancellation; codes outside both ranges
            // leave jsonToReturn null.
            if (iRetorno_SAT >= CanceladoSat && iRetorno_SAT <= (CanceladoSat + 99))
            {
                jsonToReturn = TrataRetornoSATCancelamento(ret_sat, strRetorno_SAT, xmlSAT, json, ref bAtualiza_Tabelas, sessionConsulta);
            }

            if (jsonToReturn == null)
            {
                return null;
            }

            // Without the fiscal integrator the result is returned as TrataRetorno* stored it;
            // with it, the row snapshot in oJSON is converted back and saved again.
            if (!UsaIntegradorFiscal(emissor, config))
            {
                return jsonToReturn;
            }

            if (jsonToReturn.oJSON != null)
            {
                var jsonSql = UtilCommon.ConvertObjectDSjson2BMDjson(jsonToReturn.oJSON);
                _jsonDAL.Update(jsonSql);
            }

            return jsonToReturn;
        }

        /// <summary>
        ///     Implementa o Comando da SAT para fazer a consulta da Última sessão fiscal.
        /// </summary>
        /// <param name="metodo">Método que está chamando o comando</param>
        /// <param name="sessionConsulta">Número da sessão que foi enviado</param>
        /// <param name="xmlSat">Xml de petição em caso de ser necessário seguir com o processo de tratamento</param>
        /// <param name="email">E-mail em caso de ser necessário seguir com o processo de tratamento</param>
        /// <param name="json">entidade para ser criada caso seja necessário salvar o XML</param>
        /// <param name="atualizaTabelas">
        ///     Determina se houve uma consulta com sucesso ou não. Caso aconteça um sucesso, as tabelas
        ///     locais devem ser atualizadas com essa informação
        /// </param>
        /// <returns>O Retorno mapeado para ser enviado ao e-cliente</returns>
        private RetornoPadraoConcentradorSat ConsultarUltimaSessaoFiscal
        (
            ConsultarUltimaSessaoFiscalMetodo metodo,
            int sessionConsulta,
            string xmlSat,
            string email,
            Client.BMD.JsonTable json,
            ref bool atualizaTabelas
        )
        {
            // Asks the device for its last fiscal session and accepts the reply only when it
            // belongs to sessionConsulta, has the expected code prefix and matches the XML sent;
            // any failure or exception gives null.
            string strRetornoSat = "";
            // In neither SAT nor MFe mode this command is not available and the caller falls back
            // to other recovery.
            if (!UtilizaSAT(emissor, config)) return null;

            try
            {
                // An unknown metodo throws inside the try and ends as a logged null.
                strRetornoSat = _parseRetornoConsultarUltimaSessaoFiscalMetodo[metodo].Item1;
                string sessionFiscal = _parseRetornoConsultarUltimaSessaoFiscalMetodo[metodo].Item2;

                string stringRetorno;
                //workaround até que seja possível implementar essa funcionalidade em uma biblioteca de simulação do SAT.
                var mockedSat = ConsultarUltimaSessaoFiscalMock();
                if (mockedSat)
                {
                    stringRetorno = _consultarUltimaSessaoFiscalMock;
                    _consultarUltimaSessaoFiscalMock = null;
                }
                else
                {
                    // The command goes out with a new session number from GetSession; the reply
                    // carries the number of the last fiscal session, which is compared below.
                    stringRetorno = SatDeviceDriver.ConsultarUltimaSessaoFiscal(_jsonDAL.GetSession(), config.codigoAtivacaoSAT);
                }

                string logStringRetorno = (mockedSat ? "Mock=" : "") + stringRetorno;

                _logger.LogAsInformation("Retorno ConsultarUltimaSessaoFiscal|" + strRetornoSat, logStringRetorno);
                var listRetorno = stringRetorno.Split('|');
                // Replies of five or fewer fields cannot hold a coupon, so they are rejected
                // before parsing.
                if (listRetorno.Length <= ExpectedSize) return null;
                RetornoSat ret_sat = Parse(strRetornoSat, listRetorno);

                _ = int.TryParse(ret_sat.numeroSessao, out int iSession_Retorno_SAT);
                // If the last fiscal session is not the one this request sent, the device's last
                // coupon belongs to another operation and is not used.
                if (iSession_Retorno_SAT != sessionConsulta)
                {
                    _logger.LogAsInformation($"Session enviada={sessionConsulta} Session Retorno={iSession_Retorno_SAT}");
                    return null;
                }

                // A sale recovery rejects a last session whose code starts with "07", and a
                // cancellation recovery rejects one starting with "06".
                if (!ret_sat.EEEEE.StartsWith(sessionFiscal)) return null;

                RetornoPadraoConcentradorSat json_to_return = null;

                if (ret_sat.EEEEE.StartsWith("06"))
                {
                    json_to_return = TrataRetornoSAT(emissor.CnpjCpf, ret_sat, stringRetorno, xmlSat, email, json, ref atualizaTabelas);
                }

                if (ret_sat.EEEEE.StartsWith("07"))
                {
                    json_to_return = TrataRetornoSATCancelamento(ret_sat, stringRetorno, xmlSat, json, ref atualizaTabelas, sessionConsulta);
                }

                if (json_to_return == null) return null;

                // The stored compressed XML is expanded so it can be compared with the XML this
                // request generated; a true result means they differ and the reply is rejected.
                var stringRetCompactado = json_to_return.ret_padrao.XmlCompactado.DecodeToZIP();
                if (ValidateXmlReturn(metodo, stringRetCompactado, xmlSat))
                {
                    return null;
                }

                if (!UsaIntegradorFiscal(emissor, config))
                {
                    return json_to_return;
                }

                if (json_to_return.oJSON != null)
                {
                    var jsonSql = UtilCommon.ConvertObjectDSjson2BMDjson(json_to_return.oJSON);
                    _jsonDAL.Update(jsonSql);
                }

                return json_to_return;
            }
            catch (Exception e)
            {
                // Any exception, including parsing or decompression errors, is logged and turned
                // into null.
                _logger.LogAsError(e, "Erro em ConsultarUltimaSessaoFiscal|" + strRetornoSat);
            }

            return null;
        }

        /// <summary>
        /// The mock needs both homologation and the mock file; the file alone does nothing in
        /// production.
        /// </summary>
        private bool ConsultarUltimaSessaoFiscalMock()
        {
            bool fileExists =
            File.Exists(PathExtensions.PathCombineOSPlatform(AppDirectories.WorkingDirectory, "ConsultarUltimaSessaoFiscalMock.txt"));

            return emissor.Ambiente_Homologacao.IsHmlEnvironment() && fileExists;
        }

        /// <summary>
        /// Calls the last-fiscal-session command only when the mock is active or the loaded library
        /// provides the method and the layout version is 8 or higher; otherwise it returns null.
        /// </summary>
        private RetornoPadraoConcentradorSat ConsultaUltimaSessaoFiscal
        (Client.BMD.JsonTable json,
            ConsultarUltimaSessaoFiscalMetodo metodo,
            int numeroSessao,
            string xmlSat,
            string email,
            ref bool bAtualiza_Tabelas)
        {
            RetornoPadraoConcentradorSat consultaUltimaSessaoFiscalSAT = null;
            if (UtilizaComandoConsultarUltimaSessaoFiscal(versaoLayout))
            {
                consultaUltimaSessaoFiscalSAT = ConsultarUltimaSessaoFiscal(metodo, numeroSessao, xmlSat, email, json, ref bAtualiza_Tabelas);
            }

            return consultaUltimaSessaoFiscalSAT;
        }

        /// <summary>
        /// Builds the text for a device reply, returns the return code through sCodigo_Retorno and
        /// the description of cod through sMensagem_Codigo.
        /// </summary>
        private string Descricao_Erros_SAT
        (
            string sMensagem_SAT,
            string EEEEE,
            string cod,
            ref string sMensagem_Codigo,
            ref string sCodigo_Retorno,
            string CCCC = "0000")
        {
            // For 06010 and 07007 the device's own message is dropped, so the description from the
            // error table is used.
            if (EEEEE == "06010") sMensagem_SAT = null;
            if (EEEEE == "07007") sMensagem_SAT = null;
            string ret = DescricaoEEEE(sMensagem_SAT, EEEEE);
            sMensagem_Codigo = DescrisaoCodigo(cod);

            // CCCC "0000" or blank keeps EEEEE as the return code. With EEEEE "06010" and CCCC
            // "1475", the code becomes "1475" and the text is the 06010 description followed by
            // the 1475 description.
            if (string.IsNullOrWhiteSpace(CCCC) || CCCC == "0000")
            {
                sCodigo_Retorno = EEEEE;
            }
            else
            {
                sCodigo_Retorno = CCCC;
                string cCCC = DescricaoEEEE("", CCCC);
                ret += " " + cCCC;
            }

            return ret.Trim();
        }

        /// <summary>
        ///     Retorna o detalhamento do erro
        /// </summary>
        /// <param name="mensagemSat"></param>
        /// <param name="EEEEE"></param>
        /// <returns></returns>
        /// <remarks>
        ///     A prioridade de retorno é a mensagemSat, caso ela exista. Se não o nosso de/para
        /// </remarks>
        private string DescricaoEEEE(string mensagemSat, string EEEEE)
        {
            // A blank code returns the device message as is; a non-empty message wins over the
            // table; only otherwise is the description looked up.
            if (string.IsNullOrWhiteSpace(EEEEE)) return mensagemSat;
            if (!string.IsNullOrEmpty(mensagemSat)) return mensagemSat;

            // A code that fails to parse is looked up as id 0.
            _ = int.TryParse(EEEEE, out int iID);
            Erros_Sat e = _errosSATDAL.GetBydId(iID);
            if (e != null)
            {
                var descricao = e.descricao;

                if (!string.IsNullOrWhiteSpace(e.tag_xml))
                {
                    // When the table names an XML tag, it is appended so the text shows which
                    // field caused the error.
                    descricao += " Tag Xml = " + e.tag_xml;
                }

                return descricao;
            }

            return mensagemSat;
        }

        /// <summary>
        /// Returns the table description for cod, or an empty text when cod is blank or unknown.
        /// </summary>
        private string DescrisaoCodigo(string cod)
        {
            if (string.IsNullOrWhiteSpace(cod)) return string.Empty;

            _ = int.TryParse(cod, out int iID);
            Erros_Sat e = _errosSATDAL.GetBydId(iID);
            if (e != null)
            {
                return e.descricao;
            }

            return string.Empty;
        }

        /// <summary>
        /// Records the raw reply in tableJson and parses it with the layout named by tipo;
        /// ExtrairLogs is not recorded.
        /// </summary>
        private Client.Common.External.Model.RetornoSat Free(string tipo, string sRetorno_SAT)
        {
            // Besides commands without a reply, this also absorbs the case where tableJson is
            // still null because GravaJson never ran for this instance.
            try // Some comandos não tem retorno, como o de logs, por isto está aqui
            {
                if (tipo != "ExtrairLogs")
                {
                    tableJson.retornoSAT = sRetorno_SAT;
                    _jsonDAL.Update(tableJson);
                }
            }
            catch { }

            // A null reply becomes "", which splits to a single empty field and is parsed as a
            // communication error with an empty message.
            sRetorno_SAT ??= "";
            string[] r = sRetorno_SAT.Split('|');

            return Parse(tipo, r);
        }

        /// <summary>
        /// Produces text such as "dd/MM/yyyy HH:mm:ss-30-Autoriza_NFCe"; callers of long operations
        /// pass a larger value that is embedded in the id.
        /// </summary>
        private string GenerateThreadId(int timeOutQueueSat = 30)
        {
            return $"{DateTime.Now:dd/MM/yyyy HH:mm:ss}-{timeOutQueueSat}-{_api}";
        }

        /// <summary>
        /// In homologation with SAT configured, replaces the software-house CNPJ and IE with the
        /// model's homologation values when the model defines them; fields left blank in the model
        /// keep the emitter's values.
        /// </summary>
        private void GetRealCNPJ_SH(ref DadosEmissor emissor)
        {
            if (emissor == null)
            {
                return;
            }

            if (!emissor.Ambiente_Homologacao.IsHmlEnvironment()
                || config.utilizaSAT != Convert.ToInt16(TipoSolicitacaoVenda.SAT))
            {
                return;
            }

            var ms = _modeloSATBLL.Get(config.modeloSAT);

            if (ms == null)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(ms.CNPJ_SH_Homol))
            {
                emissor.CNPJ_Software_House = ms.CNPJ_SH_Homol;
            }

            if (!string.IsNullOrWhiteSpace(ms.IeHomologacao))
            {
                emissor.InscrEstadual = ms.IeHomologacao;
            }
        }

        /// <summary>
        ///     Método para gravar o Json
        /// </summary>
        /// <param name="sDados_Recebidos"></param>
        /// <param name="sAPI"></param>
        private void GravaJson(string sDados_Recebidos, string sAPI)
        {
            // Under the shared lock, reads a session number into SessionGlobal and saves a new
            // JSON row for the received data with that session, making it this instance's
            // tableJson.
            lock (oLock)
            {
                SessionGlobal = _jsonDAL.GetSession();

                tableJson = new Client.BMD.JsonTable
                {
                    jsonRecebido = string.IsNullOrEmpty(sDados_Recebidos) ? string.Empty : sDados_Recebidos,
                    data = DateTime.Now,
                    API = sAPI,
                    Session = SessionGlobal
                };

                _jsonDAL.Save(tableJson);
            }
        }

        /// <summary>
        /// Created on first use with the current config and then reused, so a later change of
        /// config does not reach an already-built MFe object.
        /// </summary>
        private MFe MFe
        {
            get
            {
                _mfe ??= new MFe(config, null, null, _logger, _db);

                return _mfe;
            }
        }
        private MFe
            _mfe;

        /// <summary>
        /// Looks up the signature registered for the client CNPJ and device serial and, when the
        /// emulator is inactive, replaces the emitter's SignAC with it; the bool reports whether
        /// the lookup could run.
        /// </summary>
        private (bool, string) ObterAssinaturaSAT(ref DadosEmissor emissor, string cnpjCliente, bool isEmuladorInativo)
        {
            var dadosComunicacao = new DadosAutorizacaoBll();
            comunicacao = new Comunicacao(dadosComunicacao, _db, _logger);

            var retorno = comunicacao.RetornaDadosComunicacao(ref dadosComunicacao);
            // RetornaDadosComunicacao returns an object only on failure, so any non-null result
            // ends the method.
            if (retorno != null)
            {
                return (false, "Falha ao obter URL para buscar assinatura SAT.");
            }

            try
            {
                // This status query runs before the caller enters the request queue and uses
                // SessionGlobal as its session number.
                var iSession = SatDeviceDriver.ConsultarStatusOperacional(SessionGlobal, config.codigoAtivacaoSAT);

                if (string.IsNullOrWhiteSpace(iSession))
                {
                    return (false, "Não foi possível estabelecer conexão com o SAT.");
                }

                // Parsing the status reply yields the device serial; it also writes the reply into
                // tableJson through Free.
                var respostaSat = Free("ConsultarStatusOperacional", iSession);
                var serieSat = respostaSat?.NSERIE;

                var dadosAssinaturaSat =
                new DadosAssinaturaSat
                {
                    CNPJ = cnpjCliente,
                    SerieSAT = serieSat
                };
                var dadosAssinaturaSatSerializados = JsonSerializerHelper.Serialize(dadosAssinaturaSat);

                // The CNPJ and serial travel as a JSON body with a GET, and the answer is read
                // back into the same type to get Assinatura.
                dadosAssinaturaSat = JsonSerializerHelper.Deserialize<DadosAssinaturaSat>
                (
                    comunicacao.ExecutaHttp
                    (
                        TipoHttp.GET,
                        ApiUrlConsultaAssinatura,
                        dadosAssinaturaSatSerializados,
                        "application/json; charset=utf-8"
                    )
                );

                var assinaturaEncontrada = !string.IsNullOrWhiteSpace(dadosAssinaturaSat.Assinatura);
                var assinaturaIgual =
                string.Equals(emissor.SignAC, dadosAssinaturaSat.Assinatura, StringComparison.InvariantCultureIgnoreCase);

                // The signature is replaced only when one was found, it differs ignoring case, and
                // the emulator record is inactive; otherwise SignAC stays as it was.
                if (assinaturaEncontrada && !assinaturaIgual && isEmuladorInativo)
                {
                    emissor.SignAC = dadosAssinaturaSat.Assinatura;
                }

                // Success means the lookup ran, even when no signature was found or nothing
                // changed.
                return (true, null);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "ObterAssinaturaSAT");
                return (false, "Erro ao buscar assinatura do SAT para o CNPJ " + cnpjCliente + ": " + e.Message);
            }
            finally
            {
                comunicacao = null;
                // SessionGlobal is read again after the status query used it; the caller's
                // AssociarAssinatura sends this value.
                SessionGlobal = _jsonDAL.GetSession();
            }
        }

        /// <summary>
        ///     Método que retorna as mensagens de comunicação erradas pelo concentrador SAT
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        private Client.Common.External.Model.RetornoSat RetornaExceptionComunicacaoSAT(Exception ex) => RetornaMensagemComunicacaoSAT(ex.Message);

        /// <summary>
        /// Sends the sale or cancellation to the device and, in homologation, lets text files in
        /// the working directory replace or alter the reply; a non-empty keyCFe means cancellation.
        /// </summary>
        private string RunSimulations(int session, string xmlSat, ref bool consultarSessao, string keyCFe = "")
        {
            var content = "";
            var workingDiretory = AppDirectories.WorkingDirectoryFullPath;

            // ErroSimuladosSat.txt replaces the reply without sending anything to the device;
            // #SESSION# becomes the six-digit session, so session 42 reads "000042".
            if (FileExists("ErroSimuladosSat"))
            {
                content = File.ReadAllText
                (workingDiretory + "ErroSimuladosSat.txt", System.Text.Encoding.GetEncoding("Windows-1252"));
                return content.Replace("#SESSION#", session.ToString().PadLeft(6, '0'));
            }

            var logText = "";
            var noCancellationProcess = string.IsNullOrWhiteSpace(keyCFe);

            string retorno;
            if (noCancellationProcess)
            {
                retorno = SendSatDeviceAuthorization(session, xmlSat);
            }
            else
            {
                retorno = SendSatDeviceCancellation(session, xmlSat, keyCFe);
            }

            try
            {
                // Outside homologation the real reply is returned and none of the files below are
                // checked.
                if (!emissor.Ambiente_Homologacao.IsHmlEnvironment())
                {
                    return retorno;
                }

                // With this file the device has already received the XML, but the caller sees the
                // file's reply instead.
                if (FileExists("ErroSimuladosSatComEnvioAoSat"))
                {
                    content = File.ReadAllText
                    (workingDiretory + "ErroSimuladosSatComEnvioAoSat.txt", System.Text.Encoding.GetEncoding("Windows-1252"));
                    return content.Replace("#SESSION#", session.ToString().PadLeft(6, '0'));
                }

                // In homologation the caller's flag is set before the failure files are checked,
                // so recovery is allowed unless a branch below clears it.
                consultarSessao = true;

                if (FileExists("FalhaComunicacaoSAT1"))
                {
                    logText = "Retorno Original1:";
                    // A single-field reply like this makes Parse report a communication error,
                    // although the device already processed the XML; the real reply is logged
                    // under logText.
                    return "Simulando Falha de comunicação com o " + (UtilizaSAT(emissor, config) ? "SAT" : "Integrador");
                }

                if (FileExists("FalhaComunicacaoSAT2"))
                {
                    // Same simulated failure, but the flag is cleared so the caller does not get
                    // the extra session query.
                    consultarSessao = false;
                    logText = "Retorno Original2:";
                    return "Simulando Falha de comunicação com o " + (UtilizaSAT(emissor, config) ? "SAT" : "Integrador") + " - Desconectar DLL";
                }

                // Erro na validação das informações do DFe.
                if (FileExists("SimularErroValidacaoConteudo"))
                {
                    consultarSessao = false;
                    logText = "Retorno SimularErroValidacaoConteudo:";
                    // Simulated rejection in the sale layout: session without padding, code 06010,
                    // TESTE_REJEICAO_CST as CCCC and "-1" as message.
                    return $"{session}|06010|{TESTE_REJEICAO_CST}|-1||";
                }

                string msgError = "SimularExcecaoAposEnviarDadosVendaSAT";

                if (!noCancellationProcess)
                {
                    msgError = "SimularExcecaoAposCancelarUltimaVendaSAT";
                }

                // The file named for a sale or for a cancellation makes this method throw after
                // the device answered, sending the caller into its exception recovery.
                if (FileExists(msgError))
                {
                    // content is still "" here, unless one of the MockAutorizacaoInexistente
                    // branches below replaces it with a canned reply.
                    _consultarUltimaSessaoFiscalMock = content;

                    if (FileExists("MockAutorizacaoInexistente") && noCancellationProcess)
                    {
                        // Canned sale reply used by the last-fiscal-session mock.
                        _consultarUltimaSessaoFiscalMock = "070044|06000|0000|Emitido com sucesso + contedo notas|||PENGZT48aW5mQ0ZlIElkPSJDRmUzNTIxMDgxMTExMTExMTExMTExMTU5MTIzNDU2Nzg5MDAwMDcwODUwMTQwOCIgdmVyc2FvPSIwLjA4IiB2ZXJzYW9EYWRvc0VudD0iMC4wOCIgdmVyc2FvU0I9IjAwMDAwMyI+PGlkZT48Y1VGPjM1PC9jVUY+PGNORj44NTAxNDA8L2NORj48bW9kPjU5PC9tb2Q+PG5zZXJpZVNBVD4xMjM0NTY3ODk8L25zZXJpZVNBVD48bkNGZT4wMDAwNzA8L25DRmU+PGRFbWk+MjAyMTA4MzE8L2RFbWk+PGhFbWk+MTU0MDAwPC9oRW1pPjxjRFY+ODwvY0RWPjx0cEFtYj4yPC90cEFtYj48Q05QSj4xMTExMTExMTExMTExMTwvQ05QSj48c2lnbkFDPlNHUi1TQVQgU0lTVEVNQSBERSBHRVNUQU8gRSBSRVRBR1VBUkRBIERPIFNBVDwvc2lnbkFDPjxhc3NpbmF0dXJhUVJDT0RFPmduZWVOSFdHejQ1RW05UkpUejFUTzZKWFhqbzFMcVg5NDB0TDFTd3RxM1dSdTZDaUIwOVJWKy91U0pHMDEyNTQvLzlUaG4wN0lENnc1b1pyallaQlBkbHRzY21xNVZLTjkyaDd1OXYzYXB2TXdBUlFuNldjNUVkM3B6ZWtDaHFDRTNWeHdhT1I2dit0d3piS3VyWVFhSVJBZG1uZFZoei82TmVMR3dYdUhoSW9ZSHlFSWVMbmpDV0tCeTdWeFlsc0dpVVVqWk1SZFQxbVRTSGFmb2h2SGJVcmJ2eitpTC9GWmMvZFhUMVZQaVhBcUQ2OFNVZE5kNFV1OTlMemVxdi9pWDdpbzE0eWoyQ2hHWEhkaDhVMDliNjdOMkQ5NTRrU1RUbmhRN01ReXhFT0tiNEFzRnE2bUNVVTYvUmNLb2hJWk9VdzRqdC83OXRDM1pkK2FlNGxmUT09PC9hc3NpbmF0dXJhUVJDT0RFPjxudW1lcm9DYWl4YT42MjM8L251bWVyb0NhaXhhPjwvaWRlPjxlbWl0PjxDTlBKPjExMTExMTExMTExMTExPC9DTlBKPjx4Tm9tZT5Fc3RhYmVsZWNpbWVudG8gZGUgVGVzdGUgMjwveE5vbWU+PHhGYW50PkVzdGFiZWxlY2ltZW50byBGYW50YXNpYSAyPC94RmFudD48ZW5kZXJFbWl0Pjx4TGdyPnJ1YSBkYXMgZmxvcmVzPC94TGdyPjxucm8+MTAwNTwvbnJvPjx4Q3BsPmZyZW50ZTwveENwbD48eEJhaXJybz5jZW50cm88L3hCYWlycm8+PHhNdW4+U2FvIFBhdWxvPC94TXVuPjxDRVA+MDAwMDAwMDA8L0NFUD48L2VuZGVyRW1pdD48SUU+MTExMTExMTExMTExPC9JRT48Y1JlZ1RyaWI+MzwvY1JlZ1RyaWI+PGluZFJhdElTU1FOPlM8L2luZFJhdElTU1FOPjwvZW1pdD48ZGVzdD48Q1BGPjY1NTE3MTY0MDcyPC9DUEY+PHhOb21lPnhORi1FIEVNSVRJREEgRU0gQU1CSUVOVEUgREUgSE9NT0xPR0FDQU8gLSBTRU0gVkFMT1IgRklTQ0FMPC94Tm9tZT48L2Rlc3Q+PGRldCBuSXRlbT0iMSI+PHByb2Q+PGNQcm9kPjAxLjAxLjAwMDI8L2NQcm9kPjxjRUFOPjc4OTMzOTA4MDA1MzM8L2NFQU4+PHhQcm9kPkJPTFNBIGNhbyBWSUFHRU08L3hQcm9kPjxOQ00+NjIwNDE5MDA8L05DTT48Q0ZPUD41MTAxPC9DRk9QPjx1Q29tPlBDPC91Q29tPjxxQ29tPjEuMDAwMDwvcUNvbT48dlVuQ29tPjI1MC4wMDwvdlVuQ29tPjx2UHJvZD4yNTAuMDA8L3ZQcm9kPjxpbmRSZWdyYT5UPC9pbmRSZWdyYT48dkRlc2M+MTAuMDA8L3ZEZXNjPjx2T3V0cm8+MTAuMDA8L3ZPdXRybz48dkl0ZW0+MjQwLjAwPC92SXRlbT48dlJhdERlc2M+MTAuMDA8L3ZSYXREZXNjPjwvcHJvZD48aW1wb3N0bz48SUNNUz48SUNNUzAwPjxPcmlnPjA8L09yaWc+PENTVD4wMDwvQ1NUPjxwSUNNUz4xOC4wMDwvcElDTVM+PHZJQ01TPjQzLjIwPC92SUNNUz48L0lDTVMwMD48L0lDTVM+PFBJUz48UElTTlQ+PENTVD4wNDwvQ1NUPjwvUElTTlQ+PC9QSVM+PENPRklOUz48Q09GSU5TTlQ+PENTVD4wNDwvQ1NUPjwvQ09GSU5TTlQ+PC9DT0ZJTlM+PC9pbXBvc3RvPjwvZGV0Pjx0b3RhbD48SUNNU1RvdD48dklDTVM+NDMuMjA8L3ZJQ01TPjx2UHJvZD4yNTAuMDA8L3ZQcm9kPjx2RGVzYz4xMC4wMDwvdkRlc2M+PHZQSVM+MC4wMDwvdlBJUz48dkNPRklOUz4wLjAwPC92Q09GSU5TPjx2UElTU1Q+MC4wMDwvdlBJU1NUPjx2Q09GSU5TU1Q+MC4wMDwvdkNPRklOU1NUPjx2T3V0cm8+MTAuMDA8L3ZPdXRybz48L0lDTVNUb3Q+PHZDRmU+MjQwLjAwPC92Q0ZlPjxEZXNjQWNyRW50cj48dkRlc2NTdWJ0b3Q+MTAuMDA8L3ZEZXNjU3VidG90PjwvRGVzY0FjckVudHI+PC90b3RhbD48cGd0bz48TVA+PGNNUD4wMTwvY01QPjx2TVA+MjUwLjAwPC92TVA+PC9NUD48dlRyb2NvPjEwLjAwPC92VHJvY28+PC9wZ3RvPjxpbmZBZGljPjxpbmZDcGw+T0JKRVRPIERFIEVOVFJBREEgUEFSQSBPQlNFUlZBQ0FPIENDQ0MgY2NjY0VYQ0xVU0lWQSBETyBDTElFTlRFPC9pbmZDcGw+PC9pbmZBZGljPjwvaW5mQ0ZlPjxTaWduYXR1cmUgeG1sbnM9Imh0dHA6Ly93d3cudzMub3JnLzIwMDAvMDkveG1sZHNpZyMiPjxTaWduZWRJbmZvPjxDYW5vbmljYWxpemF0aW9uTWV0aG9kIEFsZ29yaXRobT0iaHR0cDovL3d3dy53My5vcmcvVFIvMjAwMS9SRUMteG1sLWMxNG4tMjAwMTAzMTUiLz48U2lnbmF0dXJlTWV0aG9kIEFsZ29yaXRobT0iaHR0cDovL3d3dy53My5vcmcvMjAwMS8wNC94bWxkc2lnLW1vcmUjcnNhLXNoYTI1NiIvPjxSZWZlcmVuY2UgVVJJPSIjQ0ZlMzUyMTA4MTExMTExMTExMTExMTE1OTEyMzQ1Njc4OTAwMDA3MDg1MDE0MDgiPjxUcmFuc2Zvcm1zPjxUcmFuc2Zvcm0gQWxnb3JpdGhtPSJodHRwOi8vd3d3LnczLm9yZy8yMDAwLzA5L3htbGRzaWcjZW52ZWxvcGVkLXNpZ25hdHVyZSIvPjxUcmFuc2Zvcm0gQWxnb3JpdGhtPSJodHRwOi8vd3d3LnczLm9yZy9UUi8yMDAxL1JFQy14bWwtYzE0bi0yMDAxMDMxNSIvPjwvVHJhbnNmb3Jtcz48RGlnZXN0TWV0aG9kIEFsZ29yaXRobT0iaHR0cDovL3d3dy53My5vcmcvMjAwMS8wNC94bWxlbmMjc2hhMjU2Ii8+PERpZ2VzdFZhbHVlPjBoMElXbnlma1V2SXg3RlJFNloyazIzbWVaL3pGK1VGaFZXU0VhK2pBeWs9PC9EaWdlc3RWYWx1ZT48L1JlZmVyZW5jZT48L1NpZ25lZEluZm8+PFNpZ25hdHVyZVZhbHVlPnRLb0s5ZkN3bHZ0SytzR24zbFVMd2RpcWVUUEtwdS9PeGtQcHJ2MlRnbktaMGhORVQvTSszdXpKRkIxbnd1d2x0NXRNN1ROWjNYcG5lalNDN2toUiswUXcxVjZ1RVNmL045bHdnSmpXOWw1UWZyZmM4Zkh1WHV2Uk5tV0NXaWNsQmc1MXlkVWlrL3dMSlVSSldLeWMxK0hRTzVqR3hqQTBpNm5HMDkraFo4Y1hiTUgwejBzeXJuOTJQYzlZVE1wZGk1WVpnWmhnbDY3SzYrOE0wbEMyY2ZpbUx5T3dNK1VtMUQvK2Fhd2hrL2I4T0R2RDJkSkV2UzJkK1YxKzVKbVNpL2JER1R1RGtGZk1zaDJ1WFBBZXF4aEU2OERLbkVUc1Exb0hVd3d0VWdyeEhrRUZUVzdFKzd5QWxiT3lFWDZEbnE4eEhTVUV1elFwRUJmR2FwUTRPdz09PC9TaWduYXR1cmVWYWx1ZT48S2V5SW5mbz48WDUwOURhdGE+PFg1MDlDZXJ0aWZpY2F0ZT5NSUlDeVRDQ0FiR2dBd0lCQWdJSVlybWxIa25ZTlhBd0RRWUpLb1pJaHZjTkFRRUxCUUF3RGpFTU1Bb0dBMVVFQmhNRFUwRlVNQjRYRFRJeE1ETXdOREV4TlRRMU9Wb1hEVEl6TURJeU1qRXhOVFExT1Zvd0RqRU1NQW9HQTFVRUN3d0RVMEZVTUlJQklqQU5CZ2txaGtpRzl3MEJBUUVGQUFPQ0FROEFNSUlCQ2dLQ0FRRUF1czlUdkpOdFM0WWdPcmhkWk9hK2VpczNXRThpSzl0QTZVREZZMTFMeWpnZThkMmVvbm05TEkzWS9XRGg1cmRrZ09kdDBzS2RqMDlRbDJnc2JRTFdwY3pDNVVtbm5JRS9keFB2eTNLOWZjSkxSbk1kaEZXVlptam1BNEplS2IrelJYc0dQWExuMzU5OGtWNnhJeHBvcElyWk9DQy9jeXdKVHZ6R2paYy85bW13YVVkSVZkSUVZQ1VDYVVXMlptS1VsMzR5L1RIZzRQa2hnUTNIakZzTmNLWCtrQ2NlKzZwbkdpcTVLWUlNNnNQaTNyazg2b3F2N3A3V1NLb2F5WlhhclBRVlZ3SUlwNStmREFENVZ4WGhVS2YxbWVTOTlKS0phM2xVNFhMa2g0WFZockhrRWowY3NXMHBvWUZndkswMFYrdHN6dHQzZ1RVblVIaTZ6dTNSS1FJREFRQUJveXN3S1RBbkJnTlZIUkVFSURBZW9Cd0dDQ3NHQVFVRkJ3Z0ZvQkFNRG5kM2R5NXpZWFF1WTI5dExtSnlNQTBHQ1NxR1NJYjNEUUVCQ3dVQUE0SUJBUUJ1RnpMRkROMFlPRVd1Qmp4clBIN1MzRlFWbjNSSi9JMmdhcDMyZGY5WTFBaklUak5KcG5IcXdtSzhISEp5M0VpanU5V3FLSEc5K2RaUlNtc09yVEdhSlhVWmdaOFdEQm85UWdmYlowSWtZUnZBSE1UbnpkMm5haDZYWmZVSFFuMmFEZTgycmlFQ1o5eXBzMm5TbU5GTGVrRkkzWEVjbFJ4YWYxdUVNWGpLWWpkQnZDQm02eDJ1a0tyRXIyR3Q5dWxweGtwWGFmNTE4Si8vN1VyK3BsdGRISWJEaTkrZC81RkYwQUhPMHVJVklYYmFhQXJ0Ti9kZm4wNFVsZFZqT1M4TFVQSGN0ekN1SVZLd3BuMzFtZHYwWitWandxZ29xWkFQRHIxWmNyVUV4TFcrM0RNaEpNeHNBOTV3Z1JyVkxvSFk1aTRnTDlGOVM5RVR5NFo2NHB6MDwvWDUwOUNlcnRpZmljYXRlPjwvWDUwOURhdGE+PC9LZXlJbmZvPjwvU2lnbmF0dXJlPjwvQ0ZlPg==|20210831154000|CFe35210811111111111111591234567890000708501408|240.00|65517164072|gn";
                    }

                    if (FileExists("MockAutorizacaoInexistente") && !noCancellationProcess)
                    {
                        // Canned cancellation reply used the same way.
                        _consultarUltimaSessaoFiscalMock = "092221|07000||Cancelado com sucesso + conte?do notas|||PENGZUNhbmM+PGluZkNGZSBJZD0iQ0ZlMzUyMTA4MTExMTExMTExMTExMTE1OTEyMzQ1Njc4OTAwMDA0NzY3NzE2NzMiIGNoQ2FuYz0iQ0ZlMzUyMTA4MTExMTExMTExMTExMTE1OTEyMzQ1Njc4OTAwMDA0Njk4NjQ3OTMiIHZlcnNhbz0iMC4wOCI+PGRFbWk+MjAyMTA4MzE8L2RFbWk+PGhFbWk+MTQwNzU5PC9oRW1pPjxpZGU+PGNVRj4zNTwvY1VGPjxjTkY+Njc3MTY3PC9jTkY+PG1vZD41OTwvbW9kPjxuc2VyaWVTQVQ+MTIzNDU2Nzg5PC9uc2VyaWVTQVQ+PG5DRmU+MDAwMDQ3PC9uQ0ZlPjxkRW1pPjIwMjEwODMxPC9kRW1pPjxoRW1pPjE0MDg1MzwvaEVtaT48Y0RWPjM8L2NEVj48Q05QSj4xMTExMTExMTExMTExMTwvQ05QSj48c2lnbkFDPlNHUi1TQVQgU0lTVEVNQSBERSBHRVNUQU8gRSBSRVRBR1VBUkRBIERPIFNBVDwvc2lnbkFDPjxhc3NpbmF0dXJhUVJDT0RFPmk2dStEbCt5SzAzcldZWUx0dlZvM2FtWW56QW5hN2NSOXJnVE1oaXdHd1pldllsekZ1OVIzV1lnZERVYzNKM2E0NWUrODVxOGJaWW1TRko5anQxM1o1UFZVblFocExkQVExS3U2RktqaVJmTnV3NXJTUEtGOTZBWGtOS1czMnV6OFJFb095Qmx2QWNNQ3E5WTBDeStKd2RsTkpoelh1aHJLazhCb2lsRXhiWFhKRjBvNHFFY1FjM0xJNHp4b2hFZ0RVQnNwcTViSFNGcmVMTTNTN2hHWm9BV3dwaFR4MkhJc05RcWZWSFE1aXVEZ2VYRXhhM21SV2dUbTRsZVhDV0Q2OElHVGNhOEJ5R0Ira0dFZEpSTzdYQXM5eXZuVEJsNmdyMkFwOW4xcTY4Q0JZS1hUMm1SazZwRGcwbHBkKzhuRmt0SDBCNExuSGxEQjNDbElybTE1QT09PC9hc3NpbmF0dXJhUVJDT0RFPjxudW1lcm9DYWl4YT4wMDE8L251bWVyb0NhaXhhPjwvaWRlPjxlbWl0PjxDTlBKPjExMTExMTExMTExMTExPC9DTlBKPjx4Tm9tZT5Fc3RhYmVsZWNpbWVudG8gZGUgVGVzdGUgMjwveE5vbWU+PGVuZGVyRW1pdD48eExncj5ydWEgZGFzIGZsb3JlczwveExncj48bnJvPjEwMDU8L25ybz48eENwbD5mcmVudGU8L3hDcGw+PHhCYWlycm8+Y2VudHJvPC94QmFpcnJvPjx4TXVuPlNhbyBQYXVsbzwveE11bj48Q0VQPjAwMDAwMDAwPC9DRVA+PC9lbmRlckVtaXQ+PElFPjExMTExMTExMTExMTwvSUU+PC9lbWl0PjxkZXN0PjxDUEY+NjU1MTcxNjQwNzI8L0NQRj48L2Rlc3Q+PHRvdGFsPjx2Q0ZlPjI0MC4wMDwvdkNGZT48L3RvdGFsPjwvaW5mQ0ZlPjxTaWduYXR1cmUgeG1sbnM9Imh0dHA6Ly93d3cudzMub3JnLzIwMDAvMDkveG1sZHNpZyMiPjxTaWduZWRJbmZvPjxDYW5vbmljYWxpemF0aW9uTWV0aG9kIEFsZ29yaXRobT0iaHR0cDovL3d3dy53My5vcmcvVFIvMjAwMS9SRUMteG1sLWMxNG4tMjAwMTAzMTUiLz48U2lnbmF0dXJlTWV0aG9kIEFsZ29yaXRobT0iaHR0cDovL3d3dy53My5vcmcvMjAwMS8wNC94bWxkc2lnLW1vcmUjcnNhLXNoYTI1NiIvPjxSZWZlcmVuY2UgVVJJPSIjQ0ZlMzUyMTA4MTExMTExMTExMTExMTE1OTEyMzQ1Njc4OTAwMDA0NzY3NzE2NzMiPjxUcmFuc2Zvcm1zPjxUcmFuc2Zvcm0gQWxnb3JpdGhtPSJodHRwOi8vd3d3LnczLm9yZy8yMDAwLzA5L3htbGRzaWcjZW52ZWxvcGVkLXNpZ25hdHVyZSIvPjxUcmFuc2Zvcm0gQWxnb3JpdGhtPSJodHRwOi8vd3d3LnczLm9yZy9UUi8yMDAxL1JFQy14bWwtYzE0bi0yMDAxMDMxNSIvPjwvVHJhbnNmb3Jtcz48RGlnZXN0TWV0aG9kIEFsZ29yaXRobT0iaHR0cDovL3d3dy53My5vcmcvMjAwMS8wNC94bWxlbmMjc2hhMjU2Ii8+PERpZ2VzdFZhbHVlPk0wamZIMUoyUmlqU2VmV0YwdjFzL0FYdzNOZ2RicmViWGEvZE1BTUVGb009PC9EaWdlc3RWYWx1ZT48L1JlZmVyZW5jZT48L1NpZ25lZEluZm8+PFNpZ25hdHVyZVZhbHVlPmNwTlVGTWhoenhOaEdxcC9kUmUrR20zTjZyd2x5dUd4UEZQOERCU200WHM0cmtjdGh6MncxNDJFK0M2M01ST3pBWEN3RHJxN0tIOU43M1phWjBpaXJnTFFPRGJkcFEvTkVRRGdONFEySUtMM0RZaWJyT2FDMWR3Nm44NW5waE5hVjRONnB5cTJwelNFRFlyYmx6M2JmMGZCRkhHSjQwVlhvc3ZtZDYwakdQbFBQVDdsUUhQZThxVkRlWHhUam5yT1F5UkNZV0RHeXprMXNYd2pReUF3UlVCZ1BBa0poU1p3bXpqY1VyMnp3d0VpQmk2eWpRRjYzSU9NYnR1elF1MWlGazdWUmJoZEhKSGdreEd0ODYzZ1BzampFSDVRM3hYd09GazdwWVI3VGZlZjAzS3RvQ2NMd1BhdTFLZEdTNTRiRjhKeTNMVjhXUmovRkFCUi84TUV6dz09PC9TaWduYXR1cmVWYWx1ZT48S2V5SW5mbz48WDUwOURhdGE+PFg1MDlDZXJ0aWZpY2F0ZT5NSUlDeVRDQ0FiR2dBd0lCQWdJSVlybWxIa25ZTlhBd0RRWUpLb1pJaHZjTkFRRUxCUUF3RGpFTU1Bb0dBMVVFQmhNRFUwRlVNQjRYRFRJeE1ETXdOREV4TlRRMU9Wb1hEVEl6TURJeU1qRXhOVFExT1Zvd0RqRU1NQW9HQTFVRUN3d0RVMEZVTUlJQklqQU5CZ2txaGtpRzl3MEJBUUVGQUFPQ0FROEFNSUlCQ2dLQ0FRRUF1czlUdkpOdFM0WWdPcmhkWk9hK2VpczNXRThpSzl0QTZVREZZMTFMeWpnZThkMmVvbm05TEkzWS9XRGg1cmRrZ09kdDBzS2RqMDlRbDJnc2JRTFdwY3pDNVVtbm5JRS9keFB2eTNLOWZjSkxSbk1kaEZXVlptam1BNEplS2IrelJYc0dQWExuMzU5OGtWNnhJeHBvcElyWk9DQy9jeXdKVHZ6R2paYy85bW13YVVkSVZkSUVZQ1VDYVVXMlptS1VsMzR5L1RIZzRQa2hnUTNIakZzTmNLWCtrQ2NlKzZwbkdpcTVLWUlNNnNQaTNyazg2b3F2N3A3V1NLb2F5WlhhclBRVlZ3SUlwNStmREFENVZ4WGhVS2YxbWVTOTlKS0phM2xVNFhMa2g0WFZockhrRWowY3NXMHBvWUZndkswMFYrdHN6dHQzZ1RVblVIaTZ6dTNSS1FJREFRQUJveXN3S1RBbkJnTlZIUkVFSURBZW9Cd0dDQ3NHQVFVRkJ3Z0ZvQkFNRG5kM2R5NXpZWFF1WTI5dExtSnlNQTBHQ1NxR1NJYjNEUUVCQ3dVQUE0SUJBUUJ1RnpMRkROMFlPRVd1Qmp4clBIN1MzRlFWbjNSSi9JMmdhcDMyZGY5WTFBaklUak5KcG5IcXdtSzhISEp5M0VpanU5V3FLSEc5K2RaUlNtc09yVEdhSlhVWmdaOFdEQm85UWdmYlowSWtZUnZBSE1UbnpkMm5haDZYWmZVSFFuMmFEZTgycmlFQ1o5eXBzMm5TbU5GTGVrRkkzWEVjbFJ4YWYxdUVNWGpLWWpkQnZDQm02eDJ1a0tyRXIyR3Q5dWxweGtwWGFmNTE4Si8vN1VyK3BsdGRISWJEaTkrZC81RkYwQUhPMHVJVklYYmFhQXJ0Ti9kZm4wNFVsZFZqT1M4TFVQSGN0ekN1SVZLd3BuMzFtZHYwWitWandxZ29xWkFQRHIxWmNyVUV4TFcrM0RNaEpNeHNBOTV3Z1JyVkxvSFk1aTRnTDlGOVM5RVR5NFo2NHB6MDwvWDUwOUNlcnRpZmljYXRlPjwvWDUwOURhdGE+PC9LZXlJbmZvPjwvU2lnbmF0dXJlPjwvQ0ZlQ2FuYz4=|20210831140853|CFe35210811111111111111591234567890000476771673|240.00|65517164072|i";
                    }

                    throw new InvalidOperationException(msgError);
                }

                return retorno;
            }
            finally
            {
                // Always logs the real device reply, labeled by logText when a simulated failure
                // replaced it.
                _logger.LogAsInformation(logText + " Retorno " + retorno);
            }
        }

        /// <summary>
        /// Sends the sale in SAT mode through the shared driver or, otherwise, through the MFe
        /// object with a fixed reception key.
        /// </summary>
        private string SendSatDeviceAuthorization(int sessionVenda, string xmlSat)
        {
            string retorno;
            if (UtilizaSAT(emissor, config))
            {
                retorno = SatDeviceDriver.EnviarDadosVenda(sessionVenda, config.codigoAtivacaoSAT, xmlSat);
            }
            else
            {
                var chRecepcaoMFe = "12312312312";
                retorno = MFe.EnviarDadosVenda(sessionVenda, config.codigoAtivacaoSAT, xmlSat, chRecepcaoMFe);
            }

            return retorno;
        }

        /// <summary>
        /// Sends the cancellation of the coupon named by keyCFe, choosing SAT driver or MFe the
        /// same way as the sale.
        /// </summary>
        private string SendSatDeviceCancellation(int sessionCancelamento, string xmlSat, string keyCFe)
        {
            string retorno;
            if (UtilizaSAT(emissor, config))
            {
                retorno = SatDeviceDriver.CancelarUltimaVenda(sessionCancelamento, config.codigoAtivacaoSAT, keyCFe, xmlSat);
            }
            else
            {
                retorno = MFe.CancelarUltimaVenda(sessionCancelamento, config.codigoAtivacaoSAT, keyCFe, xmlSat);
            }

            return retorno;
        }

        /// <summary>
        ///     Método que trata o retorno do SAT de envio de dados de venda
        /// </summary>
        /// <param name="cnpj"></param>
        /// <param name="ret_sat"></param>
        /// <param name="retornoSAT"></param>
        /// <param name="xmlSAT"></param>
        /// <param name="email"></param>
        /// <returns></returns>
        private RetornoPadraoConcentradorSat TrataRetornoSAT
        (
            string cnpj,
            RetornoSat ret_sat,
            string retornoSAT,
            string xmlSAT,
            string email,
            Client.BMD.JsonTable json,
            ref bool bAtualiza_Tabelas,
            bool createNewJson = true)
        {
            // Stores a sale reply in the JSON and history tables and, for 06000 with
            // bAtualiza_Tabelas set, adds one pending-authorization record; it returns the mapped
            // result with the row snapshot.
            var novoRetorno = new RetornoPadraoConcentradorSat();

            novoRetorno.ret_padrao = new RetornoPadrao();

            // An MC042 result carries only the communication message and nothing is stored.
            if (ret_sat.cStat == "MC042")
            {
                novoRetorno.ret_padrao = RetornaMensagemComunicacaoPadrao(ret_sat.mensagem);

                return novoRetorno;
            }

            if (json == null)
            {
                json = new Client.BMD.JsonTable();
            }

            if (createNewJson)
            {
                // With createNewJson an existing note with the same id, number, series or protocol
                // is reused; otherwise the id becomes 0 so the row is inserted.
                var jsonAux = _jsonDAL.GetNota(json.Id_json, json.numeroNota, json.serie, json.protocolo);

                if (jsonAux != null)
                {
                    json = jsonAux;
                }
                else
                {
                    json.Id_json = 0;
                }
            }

            var valCnpjXML = "";

            if (ret_sat.EEEEE == "06000")
            {
                // The returned XML's CNPJ and key are checked only for 06000; a non-empty answer
                // describes the mismatch.
                valCnpjXML = UtilCommon.CheckXmlIsValid(null, ret_sat.arquivoCFeBase64, cnpj, ret_sat.chaveConsulta);
            }

            var (sNumero, sSerie) = UtilCommon.GetNumberAndSerial(ret_sat);

            json.retornoSAT = retornoSAT;
            // Status "C" only for 06000; any other code, or a failed CNPJ check, leaves "E".
            json.status = ret_sat.EEEEE == "06000"
            ? "C"
            : "E";
            json.xmlSAT = xmlSAT;

            if (!string.IsNullOrWhiteSpace(valCnpjXML))
            {
                json.status = "E";
            }

            // Retorno_Autorizacao receives the series before it is reformatted below.
            novoRetorno.ret_padrao =
            Retorno_Autorizacao(json.Session.ToString(), ret_sat, sNumero, sSerie);

            // The series is padded to nine digits and five digits from position 4 are kept:
            // "123456789" becomes "S56789"; a null series gives "S".
            sSerie = "S" + sSerie?.PadLeft(9, '0')
            .Substring(4, 5);

            json.URL_Autorizacao = novoRetorno.ret_padrao.xUrlDanfe;
            json.chave_Autorizacao = novoRetorno.ret_padrao.chNFe;
            json.numeroNota = sNumero;
            json.serie = sSerie;

            // oJSON is built before the insert below, from the row as it stands at this point.
            novoRetorno.oJSON = UtilCommon.ConvertObjectBMDjson2DSjson(json);

            // Id 0 means insert and fetch the stored row; any other id updates the existing row.
            if (json.Id_json == 0)
            {
                json = _jsonDAL.SaveAndRetrieve(json);
            }
            else
            {
                _jsonDAL.Update(json);
            }

            // Every stored reply also gets a history entry, whatever its code.
            _historicoJsonDAL.Save(json);

            if (!string.IsNullOrWhiteSpace(valCnpjXML))
            {
                // The row stays saved with status "E", but the caller gets a communication error
                // naming the CNPJ mismatch.
                novoRetorno.ret_padrao =
                RetornaMensagemComunicacaoPadrao("Cnpj do Xml retornado pelo aparelho Sat é inválido " + valCnpjXML);
                return novoRetorno;
            }

            // A cleared flag means another step of the same flow already added the pending record,
            // or the caller does not want one.
            if (!bAtualiza_Tabelas)
            {
                return novoRetorno;
            }

            if (ret_sat.EEEEE != "06000")
            {
                return novoRetorno;
            }

            // Pending record for the authorized sale: the XML sent, the compressed reply, the
            // emitter id from emitente and the buyer e-mail.
            AutorizacoesPendentes jsonAutorizacao = new AutorizacoesPendentes
            {
                data = DateTime.Now,
                dataLimite = DateTime.Now.AddHours(-2),
                numeroNota = int.Parse(sNumero).ToString(),
                serie = sSerie,
                xml = xmlSAT,
                retorno_SAT = retornoSAT.EncodeToZIP(),
                Lx_status = StatusContingencia.AUTORIZADO_CONTINGENCIA_SAT.GetHashCode(),
                Id_produto = (int) TipoProduto.CFe,
                Id_emit = emitente.Id_emit,
                email_SAT = email
            };

            // When the corrupted-database folder check passes, the record is also written as JSON
            // text in Windows-1252 to the Crash directory, named emitter id, number, series and
            // "autorizacaoSat.txt".
            if (_utilRetorno.ValidaPastaBDCorrompido() && ret_sat.EEEEE == "06000")
            {
                var encodingDefault = CodePagesEncodingProvider.Instance.GetEncoding(1252);
                string file = $"{jsonAutorizacao.Id_emit}_{jsonAutorizacao.numeroNota}_{jsonAutorizacao.serie}autorizacaoSat.txt";
                string xmlAutorizacao = JsonSerializerHelper.Serialize(jsonAutorizacao);
                File.WriteAllText
                (PathExtensions.CombineOSPlatform(AppDirectories.Crash, file), xmlAutorizacao, encodingDefault);
            }
            try
            {
                // A failed save is only logged, so the sale result still reaches the caller.
                _autorizacoesPendentesDAL.Save(jsonAutorizacao);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "TrataRetornoSAT");
            }

            // Clearing the flag keeps later recovery steps of the same request from adding a
            // second pending record.
            bAtualiza_Tabelas = false;

            return novoRetorno;
        }

        /// <summary>
        ///     Método que trata o retorno do SAT de envio de dados de Cancelamento
        /// </summary>
        /// <param name="ret_sat"></param>
        /// <param name="retornoSAT"></param>
        /// <param name="xmlSAT"></param>
        /// <returns></returns>
        private RetornoPadraoConcentradorSat TrataRetornoSATCancelamento
        (
            RetornoSat ret_sat,
            string retornoSAT,
            string xmlSAT,
            Client.BMD.JsonTable json,
            ref bool bAtualiza_Tabelas,
            int iSession,
            bool createNewJson = true)
        {
            // Stores a cancellation reply like TrataRetornoSAT, but without an existing-note
            // lookup or CNPJ check, and with status "C" for 07000.
            var novoRetorno = new RetornoPadraoConcentradorSat();

            if (ret_sat.cStat == "MC042")
            {
                novoRetorno.ret_padrao = RetornaMensagemComunicacaoPadrao(ret_sat.mensagem);

                return novoRetorno;
            }

            if (json == null)
            {
                json = new Client.BMD.JsonTable();
            }

            // createNewJson always forces an insert; no existing row is looked up for
            // cancellations.
            if (createNewJson)
            {
                json.Id_json = 0;
            }

            var (sNumero, sSerie) = UtilCommon.GetNumberAndSerial(ret_sat);

            json.retornoSAT = retornoSAT;
            json.status = ret_sat.EEEEE == "07000"
            ? "C"
            : "E";
            json.xmlSAT = xmlSAT;

            var side =
            GetConteudoTag(ret_sat.arquivoCFeBase64, "ide");

            // The ide section of the cancellation XML supplies coupon number and serial to
            // Retorno_Cancelamento.
            novoRetorno.ret_padrao =
            Retorno_Cancelamento(iSession.ToString(), ret_sat, side);

            sSerie = "S" + sSerie?.PadLeft(9, '0')
            .Substring(4, 5);
            json.serie = sSerie;

            novoRetorno.oJSON = UtilCommon.ConvertObjectBMDjson2DSjson(json);

            // Unlike the sale path, a cleared flag returns before anything is saved.
            if (!bAtualiza_Tabelas)
            {
                return novoRetorno;
            }

            if (json.Id_json == 0)
            {
                json = _jsonDAL.SaveAndRetrieve(json);
            }
            else
            {
                _jsonDAL.Update(json);
            }

            _historicoJsonDAL.Save(json);

            if (ret_sat.EEEEE != "07000")
            {
                return novoRetorno;
            }

            // Pending record for a confirmed cancellation; it carries no e-mail.
            AutorizacoesPendentes jsonAutorizacao = new AutorizacoesPendentes
            {
                data = DateTime.Now,
                dataLimite = DateTime.Now.AddHours(-2),
                numeroNota = int.Parse(sNumero).ToString(),
                serie = sSerie,
                xml = xmlSAT,
                retorno_SAT = retornoSAT.EncodeToZIP(),
                Lx_status = StatusContingencia.CANCELAMENTO_SAT.GetHashCode(),
                Id_produto = TipoProduto.CFe.GetHashCode(),
                Id_emit = emitente.Id_emit
            };

            if (_utilRetorno.ValidaPastaBDCorrompido() && ret_sat.EEEEE == "07000")
            {
                var encodingDefault = CodePagesEncodingProvider.Instance.GetEncoding(1252);
                // Crash-directory copy named with "cancelamentoSat.txt", written only when the
                // folder check passes.
                string file = $"{jsonAutorizacao.Id_emit}_{jsonAutorizacao.numeroNota}_{jsonAutorizacao.serie}cancelamentoSat.txt";
                string xmlAutorizacao = JsonSerializerHelper.Serialize(jsonAutorizacao);
                File.WriteAllText
                (PathExtensions.CombineOSPlatform(AppDirectories.Crash, file), xmlAutorizacao, encodingDefault);
            }
            try
            {
                _autorizacoesPendentesDAL.Save(jsonAutorizacao);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "TrataRetornoSATCancelamento");
            }

            // Cleared so recovery steps of the same request do not store the cancellation twice.
            bAtualiza_Tabelas = false;

            return novoRetorno;
        }

        /// <summary>
        /// For manufacturers whose record enables session persistence, stores the active session;
        /// the sale and cancellation finally blocks set it back to 0.
        /// </summary>
        private Fabricantes_Autorizados UpdateSessionPersistence(int iSession)
        {
            if (!UtilizaSAT(emissor, config))
            {
                return null;
            }

            var sat = _fabricantesAutorizadosdal.GetAll().FirstOrDefault(f => f.Id_fabricante == config.fabricante);
            if (sat != null && sat.usa_persistencia_sessao)
            {
                sat.Session = iSession;
                _fabricantesAutorizadosdal.Update(sat);
            }

            return sat;
        }

        /// <summary>
        /// True when the mock is active, or when the loaded library offers the method and the
        /// layout version is 8 or more.
        /// </summary>
        private bool UtilizaComandoConsultarUltimaSessaoFiscal(string versaoLayout)
        {
            if (ConsultarUltimaSessaoFiscalMock())
            {
                return true;
            }

            bool metodoDisponivel = SatDeviceDriver.FindMethodConsultarUltimaSessaoFiscal();
            bool versaoCompativel = false;

            var digitos = new List<char>();
            // Only the digits of the version count: "0.08" gives "008", which parses to 8 and
            // passes; "0.07" gives 7 and fails; an empty version does not parse and fails.
            digitos.AddRange(versaoLayout.Where(char.IsDigit));

            if (short.TryParse(new string(digitos.ToArray()), out short versao))
            {
                versaoCompativel = versao >= 8;
            }

            return metodoDisponivel && versaoCompativel;
        }

        /// <summary>
        ///     Valida o XML retornado pela consulta da última sessão fiscal com relação ao XML enviado
        /// </summary>
        /// <param name="metodo"></param>
        /// <param name="stringRetCompactado"></param>
        /// <param name="xmlSat"></param>
        /// <returns>Verdadeiro quando o retorno não corresponde ao XML passado como entrada</returns>
        private static bool ValidateXmlReturn(ConsultarUltimaSessaoFiscalMetodo metodo, string stringRetCompactado, string xmlSat)
        {
            // A sale is accepted only when its content matches, since a sale carries no chCanc
            // attribute; cancellations depend only on the key.
            if (metodo == ConsultarUltimaSessaoFiscalMetodo.EnviarDadosVenda)
            {
                // A sale is rejected when buyer, items or payments differ from the XML sent.
                return !CompareContentJsonUltimaSessaoFiscal(stringRetCompactado, xmlSat);
            }

            // A cancellation is rejected when the chCanc keys differ.
            if (CompareChaveJsonUltimaSessaoFiscal(stringRetCompactado, xmlSat)) return false;
            return true;
        }

        #region : funções de AssinaturaSAT

        /// <summary>
        /// With the fiscal integrator and a non-empty IE_PadLeft, left-pads the IE with zeros to
        /// IE_PadLeft's length: IE_PadLeft of 12 characters turns "12345" into "000000012345"; a
        /// longer IE is kept as is.
        /// </summary>
        protected static string AjustaIeParaSatIntegrador(DadosEmissor dadosEmissor, string ie)
        {
            if (dadosEmissor.Utiliza_Integrador_Sefaz != 1) return ie;
            if (string.IsNullOrEmpty(dadosEmissor.IE_PadLeft)) return ie;
            if (string.IsNullOrEmpty(dadosEmissor.InscrEstadual)) return ie;
            if (string.IsNullOrEmpty(ie)) return ie;

            return ie.PadLeft(dadosEmissor.IE_PadLeft.Length, '0');
        }

        /// <summary>
        /// In homologation with the integrator and one of the two manufacturer values tested, the
        /// emitter's SignAC is used; otherwise a signature fixed in the configuration wins, and the
        /// emitter's SignAC is the last choice.
        /// </summary>
        protected static string DefineAssinaturaSat(Client.BMD.Configuracoes config, DadosEmissor emissor)
        {
            // Pelo  Homologação Sem valor fiscal sobrescreve sempre pela atual
            var isHmlComIntegrador =
            emissor.Ambiente_Homologacao.IsHmlEnvironment()
            && AbstractIntegradorFiscal.UsaIntegradorFiscal(emissor, config);

            var isElginOrTancaIntegrador =
            (config.fabricante == (int) Fabricante.Elgin
            || config.fabricante == (int) Fabricante.TanCa);

            if (isHmlComIntegrador && isElginOrTancaIntegrador)
            {
                return emissor.SignAC;
            }

            // Fixo, nunca deve sobrescrever
            if (config != null && !string.IsNullOrEmpty(config.assinaturaSAT))
            {
                return config.assinaturaSAT;
            }

            return emissor.SignAC;
        }

        #endregion

        /// <summary>
        /// True means this station must refuse the sale or cancellation: neither SAT nor MFe mode
        /// applies, or the manufacturer that loads no library is configured, and in both cases
        /// UtilizaIntegradorHomol is off.
        /// </summary>
        protected bool CheckIfItIssuesSatNotes()
        {
            return (!UtilizaSAT(emissor, config)
            || config.fabricante == Convert.ToInt32(Fabricante.GPE)) && !config.UtilizaIntegradorHomol;
        }

        /// <summary>
        /// Simulation files count only in homologation; outside it every check returns false.
        /// </summary>
        protected bool FileExists(string arquivo)
        {
            if (!emissor.Ambiente_Homologacao.IsHmlEnvironment())
            {
                return false;
            }

            var dirWorkPath = AppDirectories.WorkingDirectoryFullPath;
            // The name gets ".txt" and is looked up in the full working directory.
            return File.Exists(PathExtensions.CombineOSPlatform(dirWorkPath, arquivo + ".txt"));
        }

        /// <summary>
        /// Sets emitente to the emitter with this CNPJ and returns its data; when none exists it
        /// falls back to any emitter, but only if that one is in homologation.
        /// </summary>
        protected DadosEmissor GetDadosEmissor(string cnpj)
        {
            emitente = _emitBLL.GetEmitByCNPJ(cnpj);
            if (emitente != null)
            {
                return JsonSerializerHelper.Deserialize<DadosEmissor>(emitente.dadosEmissor);
            }
            // Recupera qualquer empresa. Usado para buscar a CRT para empresas enviarem NFCe e não constar no contribuintes
            emitente = _emitBLL.GetQuery().FirstOrDefault();

            if (emitente == null)
            {
                return null;
            }

            // The fallback serves CNPJs that are not registered; a production fallback returns
            // null so the caller reports a missing emitter.
            var em = JsonSerializerHelper.Deserialize<DadosEmissor>(emitente.dadosEmissor);
            //Pego sempre o emitente da homologação, quando não for, por lá sendo ambiente de produção será pego a assinatura
            //não funcionaria
            if (em.Ambiente_Homologacao.IsHmlEnvironment())
            {
                return em;
            }

            return null;
        }

        /// <summary>
        ///     Método para recuperar o retorno do SAT quando ocorrer um erro
        /// </summary>
        /// <param name="ret_sat"></param>
        protected void GetEmitByCNPJ(RetornoSat ret_sat)
        {
            //pesquiso a autorização, pois está aqui também para ver se e a sefaz e pode ou não entrar em contingencia
            var emitString = GetConteudoTag(ret_sat.arquivoCFeBase64, "emit");
            // Reads the CNPJ from the emit section of the returned XML and makes that emitter the
            // current emitente.
            if (emitString != null)
            {
                var cnpj = GetConteudoTag(emitString, "CNPJ");
                emitente = _emitBLL.GetEmitByCNPJ(cnpj);
            }
        }

        /// <summary>
        /// Uses the full exception text, stack included, unlike RetornaExceptionComunicacaoSAT,
        /// which uses only the message.
        /// </summary>
        protected RetornoPadrao RetornaExceptionComunicacaoPadrao(Exception ex) => RetornaMensagemComunicacaoPadrao(ex.ToString());

        /// <summary>
        /// MFe mode needs the configuration set to SAT, an emitter and the integrator flag 1; in
        /// homologation UtilizaIntegradorHomol must also be on.
        /// </summary>
        public static bool GetUtilizarSatMFe(DadosEmissor emissor, Client.BMD.Configuracoes config)
        {
            if (config.utilizaSAT != Convert.ToInt16(TipoSolicitacaoVenda.SAT))
            {
                return false;
            }

            if (emissor == null)
            {
                return false;
            }

            if (emissor.Ambiente_Homologacao.IsHmlEnvironment())
            {
                return emissor.Utiliza_Integrador_Sefaz == 1 && config.UtilizaIntegradorHomol;
            }

            return emissor.Utiliza_Integrador_Sefaz == 1;
        }

        /// <summary>
        /// Reads the emitter's stored JSON and applies the same rule as the overload below; a
        /// missing emitter means false.
        /// </summary>
        public static bool UtilizaSAT(Client.BMD.Emit emissor, Client.BMD.Configuracoes config)
        {
            if (emissor == null)
            {
                return false;
            }

            var dados = JsonSerializerHelper.Deserialize<DadosEmissor>(emissor.dadosEmissor);
            return UtilizaSAT(dados, config);
        }

        /// <summary>
        /// True when either SAT or MFe mode applies.
        /// </summary>
        public static bool UtilizaSAT(DadosEmissor emissor, Client.BMD.Configuracoes config)
        {
            return GetUtilizarSat(emissor, config) || GetUtilizarSatMFe(emissor, config);
        }

        /// <summary>
        /// Links the software-house and client CNPJs to the signature on the device, refreshing the
        /// signature from the lookup service first; on code 13000 the signature is saved in the
        /// configuration.
        /// </summary>
        public Client.Common.External.Model.RetornoSat AssociarAssinatura(string cnpj)
        {
            bool bFilaFull = true;
            bool bLog = true;
            Client.Common.External.Model.RetornoSat ret_sat = null;
            string guid = GenerateThreadId();

            // GetDadosEmissor also sets emitente; a missing emitter ends the call before the
            // device is touched.
            DadosEmissor em = GetDadosEmissor(cnpj);
            if (em == null)
            {
                ret_sat = RetornaMensagemComunicacaoSAT("Não existe emissor cadastrado no Client");
                return ret_sat;
            }

            var cnpjCliente = ChangeDadosEmissorHomologacao(ref em, cnpj);

            // The Inativo flag of one fixed manufacturer record decides whether the looked-up
            // signature may replace SignAC.
            var sRetEmuladorInativo = new FabricantesAutorizadosBll(_db).GetFabricante((int) Fabricante.MIDECPRO).Inativo == 1;
            var (sucessoObtAssinatSat, sMessage) = ObterAssinaturaSAT(ref em, cnpjCliente, sRetEmuladorInativo);
            if (!sucessoObtAssinatSat)
            {
                _logger.LogAsInformation(sMessage, "AssociarAssinatura");
                ret_sat = RetornaMensagemComunicacaoSAT(sMessage);
                return ret_sat;
            }

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                // Both CNPJs are joined without a separator, so two 14-digit CNPJs form one
                // 28-character value.
                string cnpjConcatCodigoUF = em.CNPJ_Software_House + cnpjCliente;
                string retorno_SAT = "";
                if (UtilizaSAT(em, config))
                {
                    retorno_SAT = (string) SatDeviceDriver.AssociarAssinatura(SessionGlobal, config.codigoAtivacaoSAT, cnpjConcatCodigoUF, em.SignAC);
                }
                else
                {
                    retorno_SAT = MFe.AssociarAssinatura(SessionGlobal, config.codigoAtivacaoSAT, cnpjConcatCodigoUF, em.SignAC);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "AssociarAssinatura");

                ret_sat = Free("AssociarAssinatura", retorno_SAT);
                if (ret_sat.EEEEE == "13000")
                {
                    // The configuration is read again before saving, so only assinaturaSAT changes
                    // compared with the stored record; DefineAssinaturaSat then prefers this fixed
                    // signature.
                    config = _configuracoesBLL.GetConfiguracoes();
                    config.assinaturaSAT = em.SignAC;
                    _configuracoesBLL.UpdateConfiguracoes(config);
                }
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "AssociarAssinatura");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Casts the enums to their integer values and delegates to the integer overload.
        /// </summary>
        public Client.Common.External.Model.RetornoSat AtivarSAT(TipoCertificado tipoCertificado, string cnpj, UfCode uf, string codigoDeAtivacao)
        {
            return AtivarSAT((int) tipoCertificado, cnpj, (int) uf, codigoDeAtivacao);
        }

        /// <summary>
        /// Activates the device with certificate type, activation code, CNPJ and state code; the
        /// reply is parsed with the layout that adds the CSR field.
        /// </summary>
        public Client.Common.External.Model.RetornoSat AtivarSAT(int tipoCertificado, string cnpj, int uf, string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            Client.Common.External.Model.RetornoSat ret_sat = null;
            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                string codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;

                if (UtilizaSAT(emissor, config))
                {
                    retorno_SAT = (string) SatDeviceDriver.AtivarSAT(SessionGlobal, tipoCertificado, codigoAtivacao, cnpj, uf);
                }
                else
                {
                    retorno_SAT = MFe.AtivarSAT(SessionGlobal, tipoCertificado, codigoAtivacao, cnpj, uf);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "AtivarSAT");

                ret_sat = Free("AtivarSAT", retorno_SAT);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "AtivarSAT");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Asks the device to update its software; an empty code falls back to the configured
        /// activation code.
        /// </summary>
        public Client.Common.External.Model.RetornoSat AtualizarSoftwareSAT(string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            Client.Common.External.Model.RetornoSat ret_sat = null;

            // Embeds 240 instead of the default 30 in the queue id used for this request.
            string guid = GenerateThreadId(240);

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                string codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;

                if (UtilizaSAT(emissor, config))
                {
                    retorno_SAT = (string) SatDeviceDriver.AtualizarSoftwareSAT(SessionGlobal, codigoAtivacao);
                }
                else
                {
                    retorno_SAT = MFe.AtualizarSoftwareSAT(SessionGlobal, codigoAtivacao);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "AtualizarSoftwareSAT");

                ret_sat = Free("AtualizarSoftwareSAT", retorno_SAT);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "AtualizarSoftwareSAT");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Blocks the device; the result is parsed with the common five-field layout.
        /// </summary>
        public Client.Common.External.Model.RetornoSat BloquearSAT(string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            Client.Common.External.Model.RetornoSat ret_sat = null;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                string codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;

                if (UtilizaSAT(emissor, config))
                {
                    retorno_SAT = (string) SatDeviceDriver.BloquearSAT(SessionGlobal, codigoAtivacao);
                }
                else
                {
                    retorno_SAT = MFe.BloquearSAT(SessionGlobal, codigoAtivacao);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "BloquearSAT");

                ret_sat = Free("BloquearSAT", retorno_SAT);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "BloquearSAT");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Cancels the last sale: checks the emitter and product, builds the cancellation XML under
        /// a reserved session, sends it and, when the reply is missing or unclear, recovers the
        /// outcome from the device before storing it.
        /// </summary>
        public RetornoPadraoConcentradorSat CancelarUltimaVenda(DadosCancelamento dadosCancelamento, Client.BMD.JsonTable json, bool createNewJson = true)
        {
            // The emitter is taken from the CNPJ inside the coupon key being cancelled.
            string cnpj = UtilCommon.GetCNPJByChave(dadosCancelamento.ChNFe);
            var emissorApi = GetDadosEmissor(cnpj);
            var jsonToReturn = new RetornoPadraoConcentradorSat();

            if (emissorApi == null)
            {
                jsonToReturn.ret_padrao = RetornaMensagemComunicacaoPadrao("Não existe emissor cadastrado no Client");
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            // Refused before any XML is built or session reserved.
            if (CheckIfItIssuesSatNotes())
            {
                jsonToReturn.ret_padrao = RetornaMensagemComunicacaoPadrao("Não existe SAT configurado para esta estação");
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            // In homologation this may swap the emitter data and returns the CNPJ then used.
            cnpj = ChangeDadosEmissorHomologacao(ref emissorApi, cnpj);

            // Inactive emitter: the result uses code M0002 with the inactivation reason.
            if (emissorApi.Inativo == 1)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_DESCONHECIDO);

                retorno.cStat = "M0002";
                retorno.xMotivo = emissorApi.MotivoInativacao;
                jsonToReturn.ret_padrao = retorno;
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            // Without a CFe product entry for this emitter the result is M0010; an inactive entry
            // gives M0011 with its reason.
            var produtoSituacaoSAT =
            emissorApi.Emissor_Situacao_ProdutosList.AsEnumerable()
            .FirstOrDefault(f => f.Produto == TipoProduto.CFe.GetHashCode());

            if (produtoSituacaoSAT == null)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_DESCONHECIDO);

                retorno.cStat = "M0010";
                retorno.xMotivo = "O produto não está vinculado para este CNPJ.";
                jsonToReturn.ret_padrao = retorno;
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            if (produtoSituacaoSAT.Ativo == 0)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_DESCONHECIDO);

                retorno.cStat = "M0011";
                retorno.xMotivo = produtoSituacaoSAT.MotivoInativacao;
                jsonToReturn.ret_padrao = retorno;
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            //IE para fabricante TanCa deve completar com zeros a esquerda para ter tamanho = 12
            CompletarIEComZerosAEsquerda(ref emissorApi);
            // Unlike the sale path, cancellation also applies the model's homologation
            // software-house CNPJ and IE directly here.
            GetRealCNPJ_SH(ref emissorApi);

            // The session is reserved and saved with a placeholder cancellation error, which stays
            // until the device outcome is stored.
            var json_to_BD =
            CalculatesSession
            (
                json,
                "Cancela_NFCe",
                dadosCancelamento.NumeroCaixa,
                dadosCancelamento.Protocolo,
                "|07000||Erro desconhecido no cancelamento.||",
                createNewJson
            );
            int session_Sat = json_to_BD.Session.Value;
            RetornoSat ret_sat = null;

            dadosCancelamento.SignAC = DefineAssinaturaSat(config, emissorApi);

            Stopwatch stopWatch = new Stopwatch();

            stopWatch.Start();

            // time measures only the XML build; time_Comunication later measures the device call.
            string xMLCanceladaGerada = XmlSat.MontaXmlCancelamento(dadosCancelamento, emissorApi.CNPJ_Software_House);
            TimeSpan ts = stopWatch.Elapsed;
            // Format and display the TimeSpan value.
            string time = ts.Duration().ToString();

            string time_Comunication = "";
            _logger.LogAsTrace($"Xml Gerado", xMLCanceladaGerada);

            bool bAtualiza_Tabelas = true;
            bool novaTentativa = true;
            Fabricantes_Autorizados sat = null;
            bool bFilaFull = true;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                // 25 is passed as the wait limit for this turn.
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger, 25);

                if (!bFilaFull)
                {
                    jsonToReturn.ret_padrao =
                    RetornaMensagemComunicacaoPadrao("Não foi possivel acessar aparelho, outra transação em processamento");
                    return jsonToReturn;
                }

                // For manufacturers with session persistence, the active session is stored before
                // sending and cleared in finally.
                sat = UpdateSessionPersistence(session_Sat);

                bool ret_sat_retorno = false;

                // The device expects the key with the "CFe" prefix.
                string key = "CFe" + dadosCancelamento.ChNFe;

                Stopwatch stopWatch_Communication = new Stopwatch();
                stopWatch_Communication.Start();

                var simulationResult =
                    RunSimulations(session_Sat, xMLCanceladaGerada, ref ret_sat_retorno, key);

                ts = stopWatch_Communication.Elapsed;
                // Format and display the TimeSpan value.
                time_Comunication = ts.Duration().ToString();

                string[] ret_sat_Lido = simulationResult.Split('|');

                // Parsed with the sale/cancellation layout, where CCCC sits between EEEEE and the
                // message.
                ret_sat = Parse("CancelarUltimaVenda", ret_sat_Lido);

                RetornoPadraoConcentradorSat
                    retSatCancel = null;

                _ = int.TryParse(ret_sat.EEEEE, out int iRetorno_SAT);
                _ = int.TryParse(ret_sat.numeroSessao, out int iSession_Retorno_SAT);

                // An out-of-range code is only logged here; the recovery block below still picks
                // it up through its own range test.
                if (iRetorno_SAT > 0 && (iRetorno_SAT < CanceladoSat || iRetorno_SAT > (CanceladoSat + 99)))
                {
                    _logger.LogAsInformation
                        ($"Houve um retorno inexperado do SAT. ret_sat.EEEEE={ret_sat.EEEEE} iRetorno_SAT={iRetorno_SAT}");
                }
                else if (iSession_Retorno_SAT != session_Sat)
                {
                    // 5000 lies outside the cancellation range, so a reply for another session is
                    // handled by the recovery block like an unexpected code.
                    iRetorno_SAT = 5000;
                    _logger.LogAsInformation
                        ($"Cancelamento não retornou mesma Session. Session Enviada={session_Sat} Session Retorno={ret_sat.numeroSessao}");
                }

                bool bReteveConsultaSessao = false;

                int tentativaConsultaSessao = 0;

                // In homologation the SATemProcessamento file turns a successful 07000 into the
                // processing code 07098 and holds the loop below, without storing tables.
                if (iRetorno_SAT == CanceladoSat && FileExists("SATemProcessamento"))
                {
                    bReteveConsultaSessao = true;
                    bAtualiza_Tabelas = false;
                    iRetorno_SAT = int.Parse("07098");
                }

                bool zerarContadorEsperandoDLLVoltar = false;

                bool falhaConsultaSessao = false;

                // Polls only while the code is 07098; any other code leaves at once, and codes of
                // 11000 or more set retSatCancel so later recovery and storage are skipped.
                while (true)
                {
                    if (iRetorno_SAT != int.Parse("07098"))
                    {
                        if (iRetorno_SAT >= int.Parse("11000"))
                        {
                            retSatCancel = new RetornoPadraoConcentradorSat();
                        }

                        break;
                    }

                    falhaConsultaSessao = false;

                    // One second between session queries.
                    Thread.Sleep(1000);

                    //Realizar consulta da sessão
                    retSatCancel = Consulta_Sessao_Timeout
                        ("CancelarUltimaVenda", session_Sat, xMLCanceladaGerada, "", json_to_BD, ref bAtualiza_Tabelas);

                    if (retSatCancel != null)
                    {
                        // A numeric cStat replaces the polled code; a non-numeric one counts as a
                        // failed query and asks for a library reload.
                        if (int.TryParse(retSatCancel.ret_padrao.cStat, out iRetorno_SAT))
                        {
                            iRetorno_SAT = int.Parse(retSatCancel.ret_padrao.cStat);
                        }
                        else
                        {
                            falhaConsultaSessao = true;
                            zerarContadorEsperandoDLLVoltar = true;
                        }

                        // While held by the simulation file, the real result is discarded and the
                        // code forced back to 07098.
                        if (bReteveConsultaSessao)
                        {
                            retSatCancel = new RetornoPadraoConcentradorSat();
                        }

                        jsonToReturn = retSatCancel;
                    }
                    else
                    {
                        falhaConsultaSessao = true;
                        zerarContadorEsperandoDLLVoltar = true;
                    }

                    if (bReteveConsultaSessao)
                    {
                        iRetorno_SAT = int.Parse("07098");
                    }

                    // Esta consulta será realizada 20 vezes a cada 1 segundo = 20 segundos
                    tentativaConsultaSessao++;

                    // After a failed query the library is unloaded and loaded again before the
                    // next round.
                    if (zerarContadorEsperandoDLLVoltar)
                    {
                        zerarContadorEsperandoDLLVoltar = false;
                        if (UtilizaSAT(emissorApi, config))
                        {
                            SatDeviceDriver.Unload();
                            Carrega_DLL("Carrega_DLL_MC042", "");
                            if (!SatDeviceDriver.Initialized)
                            {
                                _logger.LogAsInformation("Não foi possível carregar a DLL do Fabricante. Loop SAT em Processamento");
                            }
                        }
                    }

                    // With session persistence the loop ignores the attempt limit and polls until
                    // the code changes.
                    if (sat != null && sat.usa_persistencia_sessao)
                    {
                        continue;
                    }

                    // Without persistence polling stops after 20 rounds, about 20 seconds plus
                    // query time.
                    if (tentativaConsultaSessao >= 20)
                    {
                        break;
                    }
                }

                // MC042 or a code outside 7000–7099 starts recovery: a session query, then one
                // library reload and a second query.
                if (ret_sat.cStat == "MC042"
                    || (iRetorno_SAT > 0 && (iRetorno_SAT < CanceladoSat || iRetorno_SAT > (CanceladoSat + 99))))
                {
                    while (true)
                    {
                        // Consulta sessão
                        retSatCancel = Consulta_Sessao_Timeout
                            ("CancelarUltimaVenda", session_Sat, xMLCanceladaGerada, "", json_to_BD, ref bAtualiza_Tabelas);

                        // A result with a numeric cStat ends recovery and becomes the answer.
                        if (retSatCancel != null && int.TryParse(retSatCancel.ret_padrao.cStat, out iRetorno_SAT))
                        {
                            jsonToReturn = retSatCancel;
                            break;
                        }

                        // novaTentativa allows a single reload; the second failure leaves the
                        // loop.
                        if (!novaTentativa)
                        {
                            break;
                        }

                        novaTentativa = false;

                        if (UtilizaSAT(emissorApi, config))
                        {
                            SatDeviceDriver.Unload();
                            Carrega_DLL("Carrega_DLL_MC042", "");
                            if (!SatDeviceDriver.Initialized)
                            {
                                _logger.LogAsInformation("Não foi possível carregar a DLL do Fabricante. Falha de Comunicação");
                                break;
                            }
                        }
                    }

                    // If the session queries gave nothing, the last-fiscal-session command is
                    // tried, when the device and layout allow it.
                    if (retSatCancel == null)
                    {
                        retSatCancel = ConsultaUltimaSessaoFiscal
                        (
                            json_to_BD,
                            ConsultarUltimaSessaoFiscalMetodo.CancelarUltimaVenda,
                            session_Sat,
                            xMLCanceladaGerada,
                            "",
                            ref bAtualiza_Tabelas
                        );
                        jsonToReturn = retSatCancel;
                    }

                    if (retSatCancel == null)
                    {
                        // A failed polling query yields the "still processing" message; otherwise,
                        // unless the reply was MC042, the timeout message is used. An unresolved
                        // MC042 keeps retSatCancel null and is mapped by
                        // TrataRetornoSATCancelamento.
                        if (falhaConsultaSessao)
                        {
                            jsonToReturn = new RetornoPadraoConcentradorSat
                            {
                                ret_padrao = RetornaMensagemComunicacaoPadrao("SAT em Processamento e não foi possível recuperar cancelamento")
                            };

                            retSatCancel = jsonToReturn;
                        }
                        else if (ret_sat.cStat != "MC042")
                        {
                            jsonToReturn = new RetornoPadraoConcentradorSat
                            {
                                ret_padrao = RetornaMensagemComunicacaoPadrao("Timeout de Comunicação com o Aparelho. Não foi possível recuperar cancelamento")
                            };

                            retSatCancel = jsonToReturn;
                        }
                    }
                }

                // Reached when no recovery result exists and the simulation hold is off: the
                // original reply is stored and mapped.
                if (retSatCancel == null && !bReteveConsultaSessao)
                {
                    jsonToReturn = TrataRetornoSATCancelamento
                        (ret_sat, simulationResult, xMLCanceladaGerada, json_to_BD, ref bAtualiza_Tabelas, session_Sat);
                }
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Falha ao cancelar venda.", "CancelarUltimaVenda");

                // After an exception the outcome is looked up again, first by last fiscal session
                // and then by session number, with one library reload between attempts.
                try
                {
                    while (true)
                    {
                        var ultimaSessao = ConsultaUltimaSessaoFiscal
                        (
                            json_to_BD,
                            ConsultarUltimaSessaoFiscalMetodo.CancelarUltimaVenda,
                            session_Sat,
                            xMLCanceladaGerada,
                            "",
                            ref bAtualiza_Tabelas
                        );

                        if (ultimaSessao != null)
                        {
                            jsonToReturn = ultimaSessao;
                        }
                        else
                        {
                            jsonToReturn = Consulta_Sessao_Timeout
                                ("CancelarUltimaVenda", session_Sat, xMLCanceladaGerada, "", json_to_BD, ref bAtualiza_Tabelas);
                        }

                        if (jsonToReturn != null)
                        {
                            break;
                        }

                        if (!novaTentativa)
                        {
                            jsonToReturn = new RetornoPadraoConcentradorSat
                            {
                                ret_padrao = RetornaExceptionComunicacaoPadrao(e)
                            };
                            break;
                        }

                        novaTentativa = false;
                        if (UtilizaSAT(emissorApi, config))
                        {
                            SatDeviceDriver.Unload();
                        }

                        // This reload runs in every mode; only the unload depends on UtilizaSAT.
                        Carrega_DLL("Carrega_DLL_MC042", "");

                        if (!SatDeviceDriver.Initialized)
                        {
                            _logger.LogAsInformation("Não foi possível carregar a DLL do Fabricante. Exception");
                            break;
                        }
                    }

                    // A recovered numeric code outside 7000–7099 is replaced by the original
                    // exception as a communication error.
                    if (jsonToReturn.ret_padrao.cStat != "MC042")
                    {
                        _ = int.TryParse(jsonToReturn.ret_padrao.cStat, out int iRetorno_SAT);
                        if (iRetorno_SAT > 0)
                        {
                            if (iRetorno_SAT < CanceladoSat || iRetorno_SAT > (CanceladoSat + 99))
                            {
                                jsonToReturn = new RetornoPadraoConcentradorSat
                                {
                                    ret_padrao = RetornaExceptionComunicacaoPadrao(e)
                                };
                            }
                        }
                    }
                }
                catch (Exception e1)
                {
                    _logger.LogAsError(e, "Erro inesperado", "CancelarUltimaVenda");
                    jsonToReturn = new RetornoPadraoConcentradorSat
                    {
                        ret_padrao = RetornaExceptionComunicacaoPadrao(e1)
                    };
                }
            }
            finally
            {
                // Releases the queue if the turn was taken and not yet released.
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (sat != null && sat.usa_persistencia_sessao)
                {
                    // Clears the stored session of a persistence-enabled manufacturer, whatever
                    // the outcome.
                    sat.Session = 0;
                    _fabricantesAutorizadosdal.Update(sat);
                }

                // Both timings are added to any result that has a RetornoPadrao.
                if (jsonToReturn?.ret_padrao != null)
                {
                    jsonToReturn.ret_padrao.TimeCommunication = time_Comunication;
                    jsonToReturn.ret_padrao.TimeXml = time;
                }

                _logger.LogAsTrace("Retorno", ret_sat);
            }

            return jsonToReturn;
        }

        /// <summary>
        /// Adjusts the emitter for homologation and returns the CNPJ to issue under; production
        /// emitters and the manufacturer without a library come back unchanged.
        /// </summary>
        public string ChangeDadosEmissorHomologacao
        (
            ref DadosEmissor emissor,
            string cnpj
        )
        {
            // A null emitter does not stop here and goes on to the manufacturer checks.
            if (emissor != null && emissor.Ambiente_Homologacao != 1)
            {
                return cnpj;
            }

            if (emissor != null && config.fabricante == (int) Fabricante.GPE)
            {
                // No fabricante GPE, IE é fixa.
                // Não alterar nenhum campo do emissor quando GPE
                return cnpj;
            }

            // For the three manufacturer values tested with the integrator, fixed data and then
            // the DadosFixos file overwrite the emitter, and the CNPJ is kept.
            if (config.fabricante == (int) (Fabricante.Elgin) &&
                UsaIntegradorFiscal(emissor, config))
            {
                SetDadosEmissorElginMFE(ref emissor);
                SetDadosFixoEmissorMFE(ref emissor, Fabricante.Elgin);
                return cnpj;
            }

            if (config.fabricante == (int) (Fabricante.TanCa) &&
                UsaIntegradorFiscal(emissor, config))
            {
                SetDadosEmissorTancaMFE(ref emissor);
                SetDadosFixoEmissorMFE(ref emissor, Fabricante.TanCa);
                return cnpj;
            }

            if (config.fabricante == (int) Fabricante.CSDC &&
                UsaIntegradorFiscal(emissor, config))
            {
                SetDadosEmissorCSDevicesMFE(ref emissor);
                SetDadosFixoEmissorMFE(ref emissor, Fabricante.CSDC);
                return cnpj;
            }

            // Other cases depend on the homologation CNPJ of the configured SAT model.
            var modelosSats = new ModeloSatBll(_db);
            var modeloSAT = modelosSats.Get(config.modeloSAT);

            var cnpjFabricanteHml =
            modeloSAT.CNPJ_Fabricante_Homol;

            if (string.IsNullOrEmpty(cnpjFabricanteHml))
            {
                return cnpj;
            }

            // Estão usando cnpj do concentrador do fabricante
            if (cnpjFabricanteHml == cnpj)
                // Só troco a IE caso esteja usando o CNPJ do concentrador, o CNPJ_SH eu não sei se sempre se mudou entre HML SEMVALOR X PROD
            {
                // Already using the model's CNPJ: only software-house CNPJ and IE are replaced,
                // from the model.
                GetRealCNPJ_SH(ref emissor);
                return cnpj;
            }

            // Otherwise the emitter becomes the one registered under the model's CNPJ, which also
            // resets emitente. Caller CNPJ A with model CNPJ B returns B, so the XML is issued
            // under B.
            emissor = GetDadosEmissor(cnpjFabricanteHml);
            GetRealCNPJ_SH(ref emissor);

            // Está emitindo com o ambiente de homologação Sem Valor Fiscal
            return cnpjFabricanteHml;
        }

        /// <summary>
        /// Reports success only when SAT or MFe mode applies and the driver is loaded; otherwise it
        /// also returns a communication error naming the SAT or the integrator.
        /// </summary>
        public (bool, RetornoPadrao) CheckIfIsInitialized()
        {
            RetornoPadrao resultado = null;
            bool dllCarregadaComSucesso = Utiliza_SAT && SatDeviceDriver.Initialized;
            if (!dllCarregadaComSucesso)
            {
                resultado = RetornaMensagemComunicacaoPadrao("Não foi possível carregar DLL do " + (Utiliza_SAT ? " SAT. Verifique se o Fabricante está configurado." : "Integrador"));
            }

            return (dllCarregadaComSucesso, resultado);
        }

        /// <summary>
        /// Sends an ICP-Brasil certificate to the device; the activation code falls back to the
        /// configured one.
        /// </summary>
        public RetornoSat ComunicarCertificadoICPBRASIL(string certificado, string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            RetornoSat ret_sat = null;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                if (UtilizaSAT(emissor, config))
                {
                    string codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;
                    retorno_SAT = (string) SatDeviceDriver.ComunicarCertificadoICPBRASIL(SessionGlobal, codigoAtivacao, certificado);
                }
                else
                {
                    retorno_SAT = MFe.ComunicarCertificadoIcpbrasil
                    (SessionGlobal, string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao, certificado);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "ComunicarCertificadoICPBRASIL");

                ret_sat = Free("ComunicarCertificadoICPBRASIL", retorno_SAT);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "ComunicarCertificadoICPBRASIL");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Sends network settings to the device; only SAT mode supports this.
        /// </summary>
        public RetornoSat ConfigurarInterfaceDeRede(string dadosConfiguracao, string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            RetornoSat ret_sat = null;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                if (UtilizaSAT(emissor, config))
                {
                    string codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;
                    retorno_SAT = (string) SatDeviceDriver.ConfigurarInterfaceDeRede(SessionGlobal, codigoAtivacao, dadosConfiguracao);
                }
                else
                {
                    // Outside SAT mode this fixed text is parsed as a single field, which Parse
                    // turns into a communication error with this message.
                    retorno_SAT = "Não existe Configuração de Rede no Integrador";
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "ConfigurarInterfaceDeRede");

                ret_sat = Free("ConfigurarInterfaceDeRede", retorno_SAT);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "ConfigurarInterfaceDeRede");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Queries the device about numeroSessao and parses the reply with the common layout;
        /// exceptions become a contingency-marked RetornoSat.
        /// </summary>
        public RetornoSat ConsultarNumeroSessao(int numeroSessao, bool colocaNaFila = true)
        {
            RetornoSat ret_sat;

            try
            {
                string strRetorno_SAT = ConsultarNumeroSessaoSemConverter(numeroSessao, colocaNaFila);
                _logger.LogAsInformation("Retorno", strRetorno_SAT);
                ret_sat = Free("ConsultarNumeroSessao", strRetorno_SAT);
            }
            catch (Exception e)
            {
                ret_sat = RetornaExceptionComunicacaoSAT(e);
            }

            return ret_sat;
        }

        /// <summary>
        /// Queries the device about numeroSessao and returns the raw reply; a refused turn and any
        /// exception are thrown to the caller.
        /// </summary>
        public string ConsultarNumeroSessaoSemConverter(int numeroSessao, bool colocaNaFila = true)
        {
            string retorno = null;

            bool bFilaFull = false;

            string guid = GenerateThreadId();

            try
            {
                if (colocaNaFila)
                {
                    FilaRequisicaoSat.EntrarNaFila(guid);
                    bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                    if (!bFilaFull)
                    {
                        throw new InvalidOperationException("Não foi possivel acessar aparelho, outra transação em processamento");
                    }
                }
                else
                {
                    // Callers that already hold the queue pass false; this path saves a new JSON
                    // row and changes SessionGlobal and tableJson.
                    GravaJson("", "ConsultarNumeroSessaoSemConverter");
                }

                // The outgoing session comes from GetSession, not SessionGlobal.
                int iSession = _jsonDAL.GetSession();

                if (UtilizaSAT(emissor, config))
                {
                    retorno = SatDeviceDriver.ConsultarNumeroSessao(iSession, config.codigoAtivacaoSAT, numeroSessao);
                }
                else
                {
                    retorno = MFe.ConsultarNumeroSessao(iSession, config.codigoAtivacaoSAT, numeroSessao);
                }

                _logger.LogAsInformation
                    ($"Requisição enviada: Número sessão = {iSession}, Sessão consultada = {numeroSessao} |  Retorno da SAT {retorno}");
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "ConsultarNumeroSessaoSemConverter");
                throw;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }
            }

            return retorno;
        }

        /// <summary>
        /// Queries the device without an activation code; the reply's messages are then replaced by
        /// the table descriptions.
        /// </summary>
        public RetornoSat ConsultarSAT()
        {
            bool bFilaFull = true;
            bool bLog = true;
            RetornoSat ret_sat = null;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                if (UtilizaSAT(emissor, config))
                {
                    retorno_SAT = (string) SatDeviceDriver.ConsultarSAT(SessionGlobal);
                }
                else
                {
                    retorno_SAT = MFe.ConsultarSAT(SessionGlobal);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno " + retorno_SAT, "ConsultarSAT");

                ret_sat = Free("ConsultarSAT", retorno_SAT);

                string sideCarCFe =
                string.Empty;
                string sCodigoRetorno = ret_sat.mensagemSEFAZ;
                ret_sat.mensagem = Descricao_Erros_SAT
                (ret_sat.mensagem, ret_sat.EEEEE, ret_sat.cod, ref sCodigoRetorno, ref sideCarCFe);
                // mensagemSEFAZ ends up holding the error-table description of cod, replacing the
                // device's SEFAZ message.
                ret_sat.mensagemSEFAZ = sCodigoRetorno;
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "ConsultarSAT");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Queries device status and turns dates, operating state, LAN status and battery level
        /// into readable text.
        /// </summary>
        public RetornoSat ConsultarStatusOperacional(string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            RetornoSat ret_sat = null;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                string codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;
                if (UtilizaSAT(emissor, config))
                {
                    retorno_SAT = (string) SatDeviceDriver.ConsultarStatusOperacional(SessionGlobal, codigoAtivacao);
                }
                else
                {
                    retorno_SAT = MFe.ConsultarStatusOperacional(SessionGlobal, codigoAtivacao);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "ConsultarStatusOperacional");

                ret_sat = Free("ConsultarStatusOperacional", retorno_SAT);

                // The device's compact date-time and date fields are converted by UtilCommon for
                // display.
                ret_sat.DH_ATUAL = UtilCommon.Converte_Data_Hora(ret_sat.DH_ATUAL);
                ret_sat.DH_CFE = UtilCommon.Converte_Data_Hora(ret_sat.DH_CFE);
                ret_sat.DH_ULTIMA = UtilCommon.Converte_Data_Hora(ret_sat.DH_ULTIMA);
                ret_sat.CERT_EMISSAO = UtilCommon.Converte_Data(ret_sat.CERT_EMISSAO);
                ret_sat.CERT_VENCIMENTO = UtilCommon.Converte_Data(ret_sat.CERT_VENCIMENTO);

                // Operating states 0 to 4 get labels; any other value is kept as sent.
                switch (ret_sat.ESTADO_OPERACAO)
                {
                    case "0":
                        ret_sat.ESTADO_OPERACAO = "Desbloqueado";
                        break;
                    case "1":
                        ret_sat.ESTADO_OPERACAO = "Bloqueio Sefaz";
                        break;
                    case "2":
                        ret_sat.ESTADO_OPERACAO = "Bloqueio Contribuinte";
                        break;
                    case "3":
                        ret_sat.ESTADO_OPERACAO = "Bloqueio Autônomo";
                        break;
                    case "4":
                        ret_sat.ESTADO_OPERACAO = "Bloqueio para Desativação";
                        break;
                }

                // Only the exact values listed are relabeled; anything else is kept.
                if (ret_sat.STATUS_LAN == "CONECTADO")
                {
                    ret_sat.STATUS_LAN = "Conectado";
                }
                else if (ret_sat.STATUS_LAN == "NAO_CONECTADO")
                {
                    ret_sat.STATUS_LAN = "Não Conectado";
                }

                if (ret_sat.NIVEL_BATERIA == "ALTO")
                {
                    ret_sat.NIVEL_BATERIA = "Alto";
                }
                else if (ret_sat.NIVEL_BATERIA == "MEDIO")
                {
                    ret_sat.NIVEL_BATERIA = "Médio";
                }
                else if (ret_sat.NIVEL_BATERIA == "BAIXO")
                {
                    ret_sat.NIVEL_BATERIA = "Baixo";
                }
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "ConsultarStatusOperacional");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Unblocks the device; the activation code falls back to the configured one.
        /// </summary>
        public RetornoSat DesbloquearSAT(string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            RetornoSat ret_sat = null;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                string codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;
                if (UtilizaSAT(emissor, config))
                {
                    retorno_SAT = (string) SatDeviceDriver.DesbloquearSAT(SessionGlobal, codigoAtivacao);
                }
                else
                {
                    retorno_SAT = MFe.DesbloquearSAT(SessionGlobal, codigoAtivacao);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "DesbloquearSAT");

                ret_sat = Free("DesbloquearSAT", retorno_SAT);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "DesbloquearSAT");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        ///     Envia uma venda para o SAT
        /// </summary>
        /// <param name="dadosVenda">Os Dados da Venda</param>
        /// <param name="json">O JSON para manipular a venda</param>
        /// <param name="checkFailAssinatura">
        ///     Informa se o fluxo deve ser refeito em caso de falha de assinatura do AC ou não.
        /// </param>
        /// <param name="createNewJson"> Se ele vai criar um registro novo no DB ou se vai atualizar uma venda pré-existente</param>
        /// <returns>
        ///     O Retorno da operação de venda.
        /// </returns>
        public RetornoPadraoConcentradorSat EnviarDadosVenda(DadosNFCe dadosVenda, Client.BMD.JsonTable json, bool checkFailAssinatura, bool createNewJson = true)
        {
            // Flow: emitter and product checks, session reservation, XML build, duplicate check by
            // protocol, device send, then polling or recovery; storage happens in TrataRetornoSAT.
            RetornoSat ret_sat = null;
            // Also sets emitente, which TrataRetornoSAT later uses for the pending record.
            DadosEmissor emissorApi = GetDadosEmissor(dadosVenda.CNPJ);
            var jsonToReturn = new RetornoPadraoConcentradorSat();

            if (emissorApi == null)
            {
                jsonToReturn.ret_padrao = RetornaMensagemComunicacaoPadrao("Não existe emissor cadastrado no Client");
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            if (CheckIfItIssuesSatNotes())
            {
                jsonToReturn.ret_padrao = RetornaMensagemComunicacaoPadrao("Não existe SAT configurado para esta estação");
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            // Homologation may swap the emitter, and the sale is then issued under the CNPJ
            // returned here.
            dadosVenda.CNPJ = ChangeDadosEmissorHomologacao(ref emissorApi, dadosVenda.CNPJ);

            if (emissorApi.Inativo == 1)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_DESCONHECIDO);

                retorno.cStat = "M0002";
                retorno.xMotivo = emissorApi.MotivoInativacao;
                jsonToReturn.ret_padrao = retorno;
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            var produtoSituacao =
            emissorApi.Emissor_Situacao_ProdutosList.AsEnumerable()
            .FirstOrDefault(f => f.Produto == TipoProduto.CFe.GetHashCode());

            if (produtoSituacao == null)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_DESCONHECIDO);

                retorno.cStat = "M0010";
                retorno.xMotivo = "O produto não está vinculado para este CNPJ.";
                jsonToReturn.ret_padrao = retorno;
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            if (produtoSituacao.Ativo == 0)
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_DESCONHECIDO);

                retorno.cStat = "M0011";
                retorno.xMotivo = produtoSituacao.MotivoInativacao;
                jsonToReturn.ret_padrao = retorno;
                _logger.LogAsInformation("Concentrador padrão:", jsonToReturn);
                return jsonToReturn;
            }

            //IE para fabricante TanCa deve completar com zeros a esquerda para ter tamanho = 12
            CompletarIEComZerosAEsquerda(ref emissorApi);

            Client.Common.External.Model.MidCadastro emissor = UtilCommon.TransformaDadosEmissorEmMidCadastro(emissorApi);

            dadosVenda.CNPJ_Software_House = emissorApi.CNPJ_Software_House;

            // The signature is chosen after the homologation adjustments, which may have changed
            // SignAC.
            dadosVenda.SignAC = DefineAssinaturaSat(config, emissorApi);

            DadosBase dadosBaseVenda = dadosVenda;
            // TpAmb 0 means unset and is replaced by the emitter's environment.
            dadosBaseVenda.TpAmb = dadosBaseVenda.TpAmb == 0 ? emissorApi.Ambiente : dadosBaseVenda.TpAmb;

            emissor.InscrEstadual = AjustaIeParaSatIntegrador(emissorApi, emissor.InscrEstadual);

            var montaXMLParams = new Client.Common.External.Model.DadosMontagemXmlAutorizacao();
            montaXMLParams.DadosPDV = dadosVenda;
            montaXMLParams.DadosEmissor = emissor;
            montaXMLParams.RespTecnico = null;
            montaXMLParams.VersaoSchema = versaoLayout;
            montaXMLParams.VersaoQRCode = "";
            montaXMLParams.UtilizaSat = true;
            // The session is reserved and saved with a placeholder error before the XML is built,
            // so the number is taken even when the XML is later rejected.
            var json_to_BD =
            CalculatesSession
            (
                json,
                "Autoriza_NFCe",
                dadosVenda.NumeroCaixa,
                dadosVenda.Protocolo,
                "|06099||Erro desconhecido na emissão.||",
                createNewJson
            );
            int session_Sat = json_to_BD.Session.Value;

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            string xMLAutorizacaoGerada = XmlSat.MontaXmlVenda(montaXMLParams);

            jsonToReturn.ret_padrao = new RetornoPadrao();

            // time covers both the XML build and the well-formed check.
            string validschema = Valida_Schema_NFCe(xMLAutorizacaoGerada);

            TimeSpan ts = stopWatch.Elapsed;
            // Format and display the TimeSpan value.
            string time = ts.Duration().ToString();

            string time_Comunication = "";

            bool schemaInvalido = !string.IsNullOrEmpty(validschema);

            // A rejected XML is logged at information level so it is kept; an accepted one only at
            // trace level.
            if (schemaInvalido)
            {
                _logger.LogAsInformation($"Xml Gerado", xMLAutorizacaoGerada);
            }
            else
            {
                _logger.LogAsTrace($"Xml Gerado", xMLAutorizacaoGerada);
            }

            if (schemaInvalido)
            {
                jsonToReturn.ret_padrao.TimeXml = time;
                jsonToReturn.ret_padrao.cStat = msgErros.RetornaCodErro(CodigosErro.ERRO_SCHEMA_CFE);
                jsonToReturn.ret_padrao.xMotivo = msgErros.RetornaDescErro(CodigosErro.ERRO_SCHEMA_CFE) + validschema;
                return jsonToReturn;
            }

            var dadosJSON = new MidaZa.Domain.Models.RequestPayload.Consulta.DadosConsulta
            {
                Protocolo = dadosVenda.Protocolo
            };
            DadosBase dadosBaseConsulta = dadosJSON;
            dadosBaseConsulta.GeraDanfe = dadosBaseVenda.GeraDanfe;
            dadosBaseConsulta.TpDanfe = dadosBaseVenda.TpDanfe;
            dadosBaseConsulta.DevolveXml = dadosBaseVenda.DevolveXml;
            dadosBaseConsulta.ExtensaoDanfe = dadosBaseVenda.ExtensaoDanfe;

            // Looks up this protocol first; when a stored reply exists, it is kept in
            // _utilRetorno.RetornoSat.
            _utilRetorno.Consulta_Protocolo
                (config, dadosJSON, false, TipoSolicitacao.NFCE, emissorApi, false, true);

            bool consultarSessao = true;

            if (!string.IsNullOrEmpty(_utilRetorno.RetornoSat))
            {
                var retorno_SAT_Array = _utilRetorno.RetornoSat.Split('|');
                ret_sat = Parse("EnviarDadosVenda", retorno_SAT_Array);
                // Se for duplicidade reconstruo o XML e recupero as informações da nota autorizada
                if (ret_sat.EEEEE == "06000")
                {
                    consultarSessao = false;
                    jsonToReturn = TrataRetornoSAT
                    (
                        emissorApi.CnpjCpf,
                        ret_sat,
                        _utilRetorno.RetornoSat,
                        xMLAutorizacaoGerada,
                        dadosVenda.email,
                        json_to_BD,
                        ref consultarSessao
                    );

                    _logger.LogAsInformation("Nota recuperada antes de gerar duplicidade", _utilRetorno.RetornoSat);

                    return jsonToReturn;
                }
            }

            Fabricantes_Autorizados sat = null;
            bool novaTentativa = true;
            bool bFilaFull = true;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                // 25 is passed as the wait limit, as in cancellation.
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger, 25);
                if (!bFilaFull)
                {
                    jsonToReturn.ret_padrao = RetornaMensagemComunicacaoPadrao("Não foi possivel acessar aparelho, outra transação em processamento");
                    return jsonToReturn;
                }

                sat = UpdateSessionPersistence(session_Sat);

                bool ret_sat_retorno = false;

                Stopwatch stopWatch_Communication = new Stopwatch();
                stopWatch_Communication.Start();

                // ret_sat_retorno is set by RunSimulations in homologation and later decides
                // whether recovery queries run.
                var simulationResult = RunSimulations(session_Sat, xMLAutorizacaoGerada, ref ret_sat_retorno);
                ts = stopWatch_Communication.Elapsed;
                // Format and display the TimeSpan value.
                time_Comunication = ts.Duration().ToString();

                string[] ret_sat_Lido = simulationResult.Split('|');

                ret_sat = Parse("EnviarDadosVenda", ret_sat_Lido);

                RetornoPadraoConcentradorSat retSatenv = null;
                _ = int.TryParse(ret_sat.EEEEE, out int iRetorno_SAT);
                _ = int.TryParse(ret_sat.numeroSessao, out int iSession_Retorno_SAT);

                // An unexpected code marks a retry; the recovery block below handles it.
                if (iRetorno_SAT > 0 && (iRetorno_SAT < AutorizadoSat || iRetorno_SAT > (AutorizadoSat + 99)))
                {
                    ret_sat_retorno = true; // Fazer uma nova tentativa
                    _logger.LogAsInformation
                        ($"Houve um retorno inexperado do SAT. ret_sat.EEEEE={ret_sat.EEEEE} iRetorno_SAT={iRetorno_SAT}");
                }
                else if (iSession_Retorno_SAT != session_Sat)
                {
                    // 5000 lies outside the sale range, so a reply for another session goes
                    // through recovery.
                    iRetorno_SAT = 5000;
                    ret_sat_retorno = true; // Fazer uma nova tentativa
                    _logger.LogAsInformation
                        ($"Autorização não retornou mesma Session. Session Enviada={session_Sat} Session Retorno={ret_sat.numeroSessao}");
                }

                // Codes 06003 and 06004 are handled only when no retry was marked.
                if (!ret_sat_retorno && (ret_sat.EEEEE == "06003" || ret_sat.EEEEE == "06004"))
                {
                    _logger.LogAsInformation
                        (
                        "SAT não vinculado ao AC ou Vinculação do AC não confere." + (checkFailAssinatura ? " Será realizada uma nova tentativa." : "")
                        );

                    //Caso seja uma segunda tentativa, deixamos de forçar o erro
                    if (checkFailAssinatura)
                    {
                        try
                        {
                            // Gerar comunicação com o emulador
                            Mid mid = new Mid(_db, "", _logger);
                            mid.GerarAssinaturaSAT();
                        }
                        catch (Exception e1)
                        {
                            _logger.LogAsError(e1, "Erro inesperado", "EnviarDadosVenda");
                        }

                        // Thrown past the generic catch below, so no recovery runs and the caller
                        // receives it.
                        throw new AssinaturaSatInvalidaException("SAT não vinculado ao AC ou Vinculação do AC não confere. Será realizada uma nova tentativa.");
                    }

                    //Necessário para não deixar a venda no SAT
                    jsonToReturn =
                    TrataRetornoSAT
                    (
                        emissorApi.CnpjCpf,
                        ret_sat,
                        simulationResult,
                        xMLAutorizacaoGerada,
                        dadosVenda.email,
                        json_to_BD,
                        ref consultarSessao,
                        createNewJson
                    );
                    return jsonToReturn;
                }

                bool bReteveConsultaSessao = false;

                int tentativaConsultaSessao = 0;

                // In homologation, SATemProcessamento turns a successful 06000 into the processing
                // code 06098, holding the loop and disabling table updates.
                if (iRetorno_SAT == AutorizadoSat && FileExists("SATemProcessamento"))
                {
                    bReteveConsultaSessao = true;
                    consultarSessao = false;
                    iRetorno_SAT = int.Parse("06098");
                }

                bool zerarCoutadorEsperandoDLLVoltar = false;

                bool falhaConsultaSessao = false;

                // Same polling as cancellation: runs only for 06098, once per second, at most 20
                // rounds unless session persistence applies.
                while (true)
                {
                    if (iRetorno_SAT != int.Parse("06098"))
                    {
                        if (iRetorno_SAT >= int.Parse("11000"))
                        {
                            retSatenv = new RetornoPadraoConcentradorSat();
                        }

                        break;
                    }

                    falhaConsultaSessao = false;

                    Thread.Sleep(1000);

                    //Realizar consulta da sessão
                    retSatenv =
                    Consulta_Sessao_Timeout
                    (
                        "EnviarDadosVenda",
                        session_Sat,
                        xMLAutorizacaoGerada,
                        dadosVenda.email,
                        json_to_BD,
                        ref consultarSessao
                    );

                    if (retSatenv != null)
                    {
                        // A non-numeric cStat counts as a failed query and asks for a library
                        // reload.
                        if (!int.TryParse(retSatenv.ret_padrao.cStat, out iRetorno_SAT))
                        {
                            falhaConsultaSessao = true;
                            zerarCoutadorEsperandoDLLVoltar = true;
                        }

                        if (bReteveConsultaSessao)
                        {
                            retSatenv = new RetornoPadraoConcentradorSat();
                        }

                        jsonToReturn = retSatenv;
                    }
                    else
                    {
                        falhaConsultaSessao = true;
                        zerarCoutadorEsperandoDLLVoltar = true;
                    }

                    if (bReteveConsultaSessao)
                    {
                        iRetorno_SAT = int.Parse("06098");
                    }

                    // Esta consulta será realizada 20 vezes a cada 1 segundo = 20 segundos
                    tentativaConsultaSessao++;

                    if (zerarCoutadorEsperandoDLLVoltar)
                    {
                        zerarCoutadorEsperandoDLLVoltar = false;
                        if (UtilizaSAT(emissorApi, config))
                        {
                            SatDeviceDriver.Unload();
                            Carrega_DLL("Carrega_DLL_MC042", "");
                            if (!SatDeviceDriver.Initialized)
                            {
                                _logger.LogAsInformation("Não foi possível carregar a DLL do Fabricante. Loop SAT em Processamento");
                            }
                        }
                    }

                    if (sat != null && sat.usa_persistencia_sessao)
                    {
                        continue;
                    }

                    if (tentativaConsultaSessao >= 20)
                    {
                        break;
                    }
                }

                // MC042 or a code outside 6000–6099 starts recovery.
                if (ret_sat.cStat == "MC042"
                    || (iRetorno_SAT > 0 && (iRetorno_SAT < AutorizadoSat || iRetorno_SAT > (AutorizadoSat + 99))))
                {
                    while (true)
                    {
                        // In homologation the first pass skips the query unless a retry was
                        // marked; the reload step below sets the mark, so the second pass queries.
                        if (emissorApi.Ambiente_Homologacao.IsHmlEnvironment())
                        {
                            if (ret_sat_retorno) // Se ouve erro na primeira simulação terá uma segunda para simular falha
                            {
                                // Consulta sessão
                                retSatenv = Consulta_Sessao_Timeout
                                (
                                    "EnviarDadosVenda",
                                    session_Sat,
                                    xMLAutorizacaoGerada,
                                    dadosVenda.email,
                                    json_to_BD,
                                    ref consultarSessao
                                );
                            }
                        }
                        else
                        {
                            retSatenv = Consulta_Sessao_Timeout
                            ("EnviarDadosVenda", session_Sat, xMLAutorizacaoGerada, dadosVenda.email, json_to_BD, ref consultarSessao);
                        }

                        // Stops at the first result with a numeric cStat.
                        if (retSatenv != null && int.TryParse(retSatenv.ret_padrao.cStat, out iRetorno_SAT))
                        {
                            jsonToReturn = retSatenv;
                            break;
                        }

                        if (!novaTentativa)
                        {
                            break;
                        }

                        ret_sat_retorno = true;
                        novaTentativa = false;
                        if (UtilizaSAT(emissorApi, config))
                        {
                            SatDeviceDriver.Unload();
                            Carrega_DLL("Carrega_DLL_MC042", "");
                            if (!SatDeviceDriver.Initialized)
                            {
                                _logger.LogAsInformation("Não foi possível carregar a DLL do Fabricante. Falha de Comunicação");
                                break;
                            }
                        }
                    }

                    if (retSatenv == null)
                    {
                        // Falls back to the last-fiscal-session command when session queries gave
                        // nothing.
                        retSatenv = ConsultaUltimaSessaoFiscal
                        (
                            json_to_BD,
                            ConsultarUltimaSessaoFiscalMetodo.EnviarDadosVenda,
                            session_Sat,
                            xMLAutorizacaoGerada,
                            dadosVenda.email,
                            ref consultarSessao
                        );
                        jsonToReturn = retSatenv;
                    }

                    if (retSatenv == null)
                    {
                        // A failed polling query gives the processing message; otherwise, unless
                        // MC042, the timeout message; an unresolved MC042 is mapped by
                        // TrataRetornoSAT below.
                        if (falhaConsultaSessao)
                        {
                            jsonToReturn = new RetornoPadraoConcentradorSat
                            {
                                ret_padrao = RetornaMensagemComunicacaoPadrao("SAT em Processamento e não foi possível recuperar autorização")
                            };

                            retSatenv = jsonToReturn;
                        }
                        else if (ret_sat.cStat != "MC042")
                        {
                            jsonToReturn = new RetornoPadraoConcentradorSat
                            {
                                ret_padrao = RetornaMensagemComunicacaoPadrao("Timeout de Comunicação com o Aparelho. Não foi possível recuperar autorização")
                            };

                            retSatenv = jsonToReturn;
                        }
                    }
                }

                // No recovery result and no simulation hold: the original reply is stored and
                // mapped.
                if (retSatenv == null && !bReteveConsultaSessao)
                {
                    jsonToReturn = TrataRetornoSAT
                    (emissorApi.CnpjCpf, ret_sat, simulationResult, xMLAutorizacaoGerada, dadosVenda.email, json_to_BD, ref consultarSessao);
                }
            }
            catch (AssinaturaSatInvalidaException) //Exceção usada para indicar SAT deve emitir novamente.
            {
                throw; //Envia erro para o SubmitRequisicao
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Falha ao enviar dados venda.", "EnviarDadosVenda");

                try
                {
                    while (true)
                    {
                        // Recovery after an exception: last fiscal session first, session number
                        // second, one library reload between attempts.
                        var ultimaSessao = ConsultaUltimaSessaoFiscal
                        (
                            json_to_BD,
                            ConsultarUltimaSessaoFiscalMetodo.EnviarDadosVenda,
                            session_Sat,
                            xMLAutorizacaoGerada,
                            dadosVenda.email,
                            ref consultarSessao
                        );

                        if (ultimaSessao != null)
                        {
                            jsonToReturn = ultimaSessao;
                        }
                        else
                        {
                            jsonToReturn = Consulta_Sessao_Timeout
                            (
                                "EnviarDadosVenda",
                                session_Sat,
                                xMLAutorizacaoGerada,
                                dadosVenda.email,
                                json_to_BD,
                                ref consultarSessao
                            );
                        }

                        if (jsonToReturn != null)
                        {
                            break;
                        }

                        if (!novaTentativa)
                        {
                            jsonToReturn = new RetornoPadraoConcentradorSat
                            {
                                ret_padrao = RetornaExceptionComunicacaoPadrao(e)
                            };
                            break;
                        }

                        novaTentativa = false;
                        if (UtilizaSAT(emissorApi, config))
                        {
                            SatDeviceDriver.Unload();
                        }

                        Carrega_DLL("Carrega_DLL_MC042", "");

                        if (!SatDeviceDriver.Initialized)
                        {
                            _logger.LogAsInformation("Não foi possível carregar a DLL do Fabricante. Exception");
                            break;
                        }
                    }

                    // A result without ret_padrao is turned into an error, which the inner catch
                    // maps to a communication error.
                    if (jsonToReturn.ret_padrao == null)
                    {
                        throw new InvalidOperationException("Falha na tentativa de recuperar ultima sessão fiscal");
                    }

                    if (jsonToReturn.ret_padrao.cStat != "MC042")
                    {
                        if (int.TryParse(jsonToReturn.ret_padrao.cStat, out int iRetorno_SAT))
                        {
                            iRetorno_SAT = int.Parse(jsonToReturn.ret_padrao.cStat);
                        }

                        // A recovered numeric code outside 6000–6099 is replaced by the original
                        // exception.
                        if (iRetorno_SAT > 0)
                        {
                            if (iRetorno_SAT < AutorizadoSat || iRetorno_SAT > (AutorizadoSat + 99))
                            {
                                jsonToReturn = new RetornoPadraoConcentradorSat
                                {
                                    ret_padrao = RetornaExceptionComunicacaoPadrao(e)
                                };
                            }
                        }
                    }
                }
                catch (Exception e1)
                {
                    _logger.LogAsError(e, "Erro inesperado", "EnviarDadosVenda");
                    jsonToReturn = new RetornoPadraoConcentradorSat
                    {
                        ret_padrao = RetornaExceptionComunicacaoPadrao(e1)
                    };
                }
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                // Clears the stored session of a persistence-enabled manufacturer.
                if (sat != null && sat.usa_persistencia_sessao)
                {
                    sat.Session = 0;
                    _fabricantesAutorizadosdal.Update(sat);
                }

                if (jsonToReturn?.ret_padrao != null)
                {
                    jsonToReturn.ret_padrao.TimeCommunication = time_Comunication;
                    jsonToReturn.ret_padrao.TimeXml = time;
                }
            }

            return jsonToReturn;
        }

        /// <summary>
        /// Extracts the device logs; Free does not record this reply in tableJson, and the Base64
        /// log at index 5 is decoded by Parse.
        /// </summary>
        public RetornoSat ExtrairLogs(string codigoDeAtivacao)
        {
            bool bFilaFull = true;
            bool bLog = true;
            RetornoSat ret_sat = null;

            string guid = GenerateThreadId();

            try
            {
                FilaRequisicaoSat.EntrarNaFila(guid);
                bFilaFull = FilaRequisicaoSat.AguardaMinhaVez(guid, _logger);
                if (!bFilaFull)
                {
                    ret_sat = RetornaMensagemComunicacaoSAT("Não foi possivel acessar aparelho, outra transação em processamento");
                    return ret_sat;
                }

                string retorno_SAT = "";
                string codigoAtivacao = string.IsNullOrEmpty(codigoDeAtivacao) ? config.codigoAtivacaoSAT : codigoDeAtivacao;
                if (UtilizaSAT(emissor, config))
                {
                    retorno_SAT = (string) SatDeviceDriver.ExtrairLogs(SessionGlobal, codigoAtivacao);
                }
                else
                {
                    retorno_SAT = MFe.ExtrairLogs(SessionGlobal, codigoAtivacao);
                }

                FilaRequisicaoSat.SairDaFila(guid);
                bFilaFull = false;
                _logger.LogAsInformation("Retorno SAT " + retorno_SAT, "ExtrairLogs");

                ret_sat = Free("ExtrairLogs", retorno_SAT);
            }
            catch (Exception e)
            {
                _logger.LogAsError(e, "Erro inesperado", "ExtrairLogs");
                ret_sat = RetornaExceptionComunicacaoSAT(e);
                bLog = false;
            }
            finally
            {
                if (bFilaFull) // Existe something bad, por isto está aqui
                {
                    FilaRequisicaoSat.SairDaFila(guid);
                }

                if (bLog)
                {
                    _logger.LogAsInformation("Retorno", ret_sat);
                }
            }

            return ret_sat;
        }

        /// <summary>
        /// Same adapter given to the constructor, also kept in _logger.
        /// </summary>
        public ILoggerAdapter Logger { get; }

        /// <summary>
        /// An XML built here must be readable as XML; the reading error is returned, and an empty
        /// text when there is nothing to check or it reads.
        /// </summary>
        private static string Valida_Schema_NFCe(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return string.Empty;

            try
            {
                System.Xml.Linq.XDocument.Parse(xml);
                return string.Empty;
            }
            catch (System.Xml.XmlException e)
            {
                return e.Message;
            }
        }

        /// <summary>
        ///     Parsear retorno
        /// </summary>
        /// <param name="tipo"></param>
        /// <param name="retorno"></param>
        /// <returns></returns>
        public RetornoSat Parse(string tipo, string[] retorno)
        {
            (bool hasError, string error) = HasErrorMessage(tipo, retorno);

            // Errors found by HasErrorMessage return a contingency-marked communication error
            // before any field layout is read.
            if (hasError)
            {
                return new RetornoSat
                {
                    cStat = msgErros.RetornaCodErro(CodigosErro.ERRO_COMUNICACAO),
                    dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    bContingencia = true,
                    mensagem = error
                };
            }

            switch (tipo)
            {
                // The activation layout adds the CSR at index 5 to the common five fields.
                case "AtivarSAT":
                    return new RetornoSat
                    {
                        numeroSessao = retorno[0],
                        EEEEE = retorno.Length > 1 ? retorno[1] : "",
                        mensagem = retorno.Length > 2 ? retorno[2] : "",
                        cod = retorno.Length > 3 ? retorno[3] : "",
                        mensagemSEFAZ = retorno.Length > 4 ? retorno[4] : "",
                        CSR = retorno.Length > 5 ? retorno[5] : ""
                    };
                // These commands share the five-field layout: session, EEEEE, message, cod and
                // SEFAZ message.
                case "ConsultarSAT":
                case "DesbloquearSAT":
                case "ConsultarNumeroSessao":
                case "AssociarAssinatura":
                case "AtualizarSoftwareSAT":
                case "BloquearSAT":
                case "ComunicarCertificadoICPBRASIL":
                case "ConfigurarInterfaceDeRede":
                case "TrocarCodigoDeAtivacao":
                    return new RetornoSat
                    {
                        numeroSessao = retorno[0],
                        EEEEE = retorno.Length > 1 ? retorno[1] : "",
                        mensagem = retorno.Length > 2 ? retorno[2] : "",
                        cod = retorno.Length > 3 ? retorno[3] : "",
                        mensagemSEFAZ = retorno.Length > 4 ? retorno[4] : ""
                    };
                // The status layout continues after the common fields with serial, network,
                // battery, memory, version, list, date and certificate fields up to index 27;
                // missing fields become "".
                case "ConsultarStatusOperacional":
                    return new RetornoSat
                    {
                        numeroSessao = retorno[0],
                        EEEEE = retorno.Length > 1 ? retorno[1] : "",
                        mensagem = retorno.Length > 2 ? retorno[2] : "",
                        cod = retorno.Length > 3 ? retorno[3] : "",
                        mensagemSEFAZ = retorno.Length > 4 ? retorno[4] : "",
                        NSERIE = retorno.Length > 5 ? retorno[5] : "",
                        TIPO_LAN = retorno.Length > 6 ? retorno[6] : "",
                        LAN_IP = retorno.Length > 7 ? retorno[7] : "",
                        LAN_MAC = retorno.Length > 8 ? retorno[8] : "",
                        LAN_MASK = retorno.Length > 9 ? retorno[9] : "",
                        LAN_GW = retorno.Length > 10 ? retorno[10] : "",
                        LAN_DNS_1 = retorno.Length > 11 ? retorno[11] : "",
                        LAN_DNS_2 = retorno.Length > 12 ? retorno[12] : "",
                        STATUS_LAN = retorno.Length > 13 ? retorno[13] : "",
                        NIVEL_BATERIA = retorno.Length > 14 ? retorno[14] : "",
                        MT_TOTAL = retorno.Length > 15 ? retorno[15] : "",
                        MT_USADA = retorno.Length > 16 ? retorno[16] : "",
                        DH_ATUAL = retorno.Length > 17 ? retorno[17] : "",
                        VER_SB = retorno.Length > 18 ? retorno[18] : "",
                        VER_LAYOUT = retorno.Length > 19 ? retorno[19] : "",
                        ULTIMO_CFE_SAT = retorno.Length > 20 ? retorno[20] : "",
                        LISTA_INICIAL = retorno.Length > 21 ? retorno[21] : "",
                        LISTA_FINAL = retorno.Length > 22 ? retorno[22] : "",
                        DH_CFE = retorno.Length > 23 ? retorno[23] : "",
                        DH_ULTIMA = retorno.Length > 24 ? retorno[24] : "",
                        CERT_EMISSAO = retorno.Length > 25 ? retorno[25] : "",
                        CERT_VENCIMENTO = retorno.Length > 26 ? retorno[26] : "",
                        ESTADO_OPERACAO = retorno.Length > 27 ? retorno[27] : ""
                    };
                // The test layout decodes the Base64 coupon at index 5 and reads timestamp,
                // document number and key after it.
                case "TesteFimAFim":
                    return new RetornoSat
                    {
                        numeroSessao = retorno[0],
                        EEEEE = retorno.Length > 1 ? retorno[1] : "",
                        mensagem = retorno.Length > 2 ? retorno[2] : "",
                        cod = retorno.Length > 3 ? retorno[3] : "",
                        mensagemSEFAZ = retorno.Length > 4 ? retorno[4] : "",
                        arquivoCFeBase64 = retorno.Length > 5 ? retorno[5].ToBase64Decode() : "",
                        timeStamp = retorno.Length > 6 ? retorno[6] : "",
                        numDocFiscal = retorno.Length > 7 ? retorno[7] : "",
                        chaveConsulta = retorno.Length > 8 ? retorno[8] : ""
                    };
                // Sale and cancellation add CCCC at index 2, shifting the message to 3 and the
                // Base64 coupon to 6; the total, buyer document and QR signature follow the key.
                case "EnviarDadosVenda":
                case "CancelarUltimaVenda":
                    return new RetornoSat
                    {
                        numeroSessao = retorno[0],
                        EEEEE = retorno.Length > 1 ? retorno[1] : "",
                        CCCC = retorno.Length > 2 ? retorno[2] : "",
                        mensagem = retorno.Length > 3 ? retorno[3] : "",
                        cod = retorno.Length > 4 ? retorno[4] : "",
                        mensagemSEFAZ = retorno.Length > 5 ? retorno[5] : "",
                        arquivoCFeBase64 = retorno.Length > 6 ? retorno[6].ToBase64Decode() : "",
                        timeStamp = retorno.Length > 7 ? retorno[7] : "",
                        chaveConsulta = retorno.Length > 8 ? retorno[8] : "",
                        valorTotalCFe = retorno.Length > 9 ? retorno[9] : "",
                        CPFCNPJValue = retorno.Length > 10 ? retorno[10] : "",
                        assinaturaQRCOD = retorno.Length > 11 ? retorno[11] : ""
                    };
                // Logs are stamped with the current time, since the layout carries no timestamp.
                case "ExtrairLogs":
                    return new RetornoSat
                    {
                        dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        numeroSessao = retorno[0],
                        EEEEE = retorno.Length > 1 ? retorno[1] : "",
                        mensagem = retorno.Length > 2 ? retorno[2] : "",
                        cod = retorno.Length > 3 ? retorno[3] : "",
                        mensagemSEFAZ = retorno.Length > 4 ? retorno[4] : "",
                        ArquivoLogBase64 = retorno.Length > 5 ? retorno[5].ToBase64Decode() : ""
                    };

                // An unlisted tipo returns null, so callers must use one of the names above.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Communication error with the current local time and offset, such as
        /// YYYY-MM-DDThh:mm:ss-03:00.
        /// </summary>
        public RetornoPadrao RetornaMensagemComunicacaoPadrao(string sMensagem) =>
            new RetornoPadrao
            {
                cStat = msgErros.RetornaCodErro(CodigosErro.ERRO_COMUNICACAO),
                dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                xMotivo = sMensagem
            };

        /// <summary>
        /// Same as the RetornoPadrao version, but also marks the reply for contingency.
        /// </summary>
        public RetornoSat RetornaMensagemComunicacaoSAT(string sMensagem) =>
            new RetornoSat
            {
                cStat = msgErros.RetornaCodErro(CodigosErro.ERRO_COMUNICACAO),
                dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                bContingencia = true,
                mensagem = sMensagem
            };

        /// <summary>
        /// Maps a sale reply to RetornoPadrao; without a return code it becomes a communication
        /// error, and 06000 adds number, series, URL and compressed XML.
        /// </summary>
        public RetornoPadrao Retorno_Autorizacao(string Session, RetornoSat ret_sat, string numero, string serie)
        {
            RetornoPadrao retorno = new RetornoPadrao();

            string SideCFe = string.Empty;
            string sMensagemCodigo = string.Empty;
            string ret_sat_mensagem =
            Descricao_Erros_SAT(ret_sat.mensagem, ret_sat.EEEEE, ret_sat.cod, ref sMensagemCodigo, ref SideCFe, ret_sat.CCCC);

            retorno.NumeroSessao = Session;
            retorno.cStat = ret_sat.EEEEE;
            retorno.CCCC = ret_sat.CCCC;
            retorno.xMotivo = ret_sat_mensagem;
            retorno.Cod = ret_sat.cod;
            retorno.MensagemSEFAZ = ret_sat.mensagemSEFAZ;

            if (!string.IsNullOrEmpty(SideCFe))
            {
                // The key loses its three-character prefix, so "CFe3521…" becomes "3521…".
                var chaveConsulta = ret_sat.chaveConsulta.PadLeft(5, ' ');
                retorno.chNFe = chaveConsulta.Substring(3, chaveConsulta.Length - 3).Trim();
                retorno.ValorTotalCFe = ret_sat.valorTotalCFe;

                var timeZone = DateTime.Now.ToString("zzz");

                if (!string.IsNullOrEmpty(ret_sat.timeStamp))
                {
                    retorno.dhRetorno = ret_sat.timeStamp.Substring(0, 4) + "-" + ret_sat.timeStamp.Substring(4, 2) + "-" +
                        ret_sat.timeStamp.Substring(6, 2) + "T" + ret_sat.timeStamp.Substring(8, 2) + ":" + ret_sat.timeStamp.Substring(10, 2) + ":" +
                    ret_sat.timeStamp.Substring(12, 2) + timeZone;
                }
            }
            else
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_COMUNICACAO, ret_sat.mensagem);
            }

            if (string.IsNullOrEmpty(retorno.dhRetorno))
            {
                retorno.dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
            }

            if (ret_sat.EEEEE == "06000")
            {
                // int.Parse drops leading zeros from the coupon number and throws if it is not
                // numeric.
                retorno.nCFe = int.Parse(numero).ToString();
                retorno.nSerieSAT = serie;

                string xSideCar = string.Empty;

                var dest = GetConteudoTag(ret_sat.arquivoCFeBase64, "dest");

                if (!string.IsNullOrEmpty(dest))
                {
                    // The buyer field is the CPF, else the CNPJ, when the dest section mentions
                    // either; otherwise the whole dest text is used.
                    if (dest.Contains("CPF", StringComparison.CurrentCultureIgnoreCase)
                        || dest.Contains("CNPJ", StringComparison.CurrentCultureIgnoreCase))
                    {
                        xSideCar = GetConteudoTag(dest, "CPF");

                        if (string.IsNullOrEmpty(xSideCar))
                        {
                            xSideCar = GetConteudoTag(dest, "CNPJ");
                        }
                    }
                    else
                    {
                        xSideCar = dest;
                    }
                }

                retorno.xUrlDanfe = ret_sat.chaveConsulta + "|" + ret_sat.timeStamp + "|" + ret_sat.valorTotalCFe + "|" + xSideCar + "|" +
                ret_sat.assinaturaQRCOD;
                // A 06000 without coupon XML is replaced entirely by a communication error.
                if (string.IsNullOrWhiteSpace(ret_sat.arquivoCFeBase64))
                {
                    retorno =
                        msgErros.RetornaErro
                            (CodigosErro.ERRO_COMUNICACAO, "XML de Autorização enviado pelo SAT em branco e/ou inválido");
                }
                else
                {
                    retorno.XmlCompactado = ret_sat.arquivoCFeBase64.EncodeToZIP();
                }
            }

            return retorno;
        }

        /// <summary>
        /// Maps a cancellation reply; for 07000 the number and serial come from the ide section
        /// passed as side.
        /// </summary>
        public RetornoPadrao Retorno_Cancelamento(string Session, RetornoSat ret_sat, string side)
        {
            RetornoPadrao retorno = new RetornoPadrao();

            string SideCCe = string.Empty;
            string sMensagemCodigo = string.Empty;
            string ret_sat_mensagem = Descricao_Erros_SAT(ret_sat.mensagem, ret_sat.EEEEE, ret_sat.cod, ref sMensagemCodigo, ref SideCCe, ret_sat.CCCC);

            retorno.NumeroSessao = Session;
            retorno.cStat = ret_sat.EEEEE;
            retorno.CCCC = ret_sat.CCCC;
            retorno.xMotivo = ret_sat_mensagem;
            retorno.Cod = ret_sat.cod;
            retorno.MensagemSEFAZ = ret_sat.mensagemSEFAZ;

            if (!string.IsNullOrEmpty(SideCCe))
            {
                var chaveConsulta = ret_sat.chaveConsulta.PadLeft(5, ' ');
                retorno.chNFe = chaveConsulta.Substring(3, chaveConsulta.Length - 3).Trim();
                retorno.ValorTotalCFe = ret_sat.valorTotalCFe;

                var timeZone = DateTime.Now.ToString("zzz");

                if (!string.IsNullOrEmpty(ret_sat.timeStamp))
                {
                    retorno.dhRetorno = ret_sat.timeStamp.Substring(0, 4) + "-" + ret_sat.timeStamp.Substring(4, 2) + "-" +
                        ret_sat.timeStamp.Substring(6, 2) + "T" + ret_sat.timeStamp.Substring(8, 2) + ":" + ret_sat.timeStamp.Substring(10, 2) + ":" +
                    ret_sat.timeStamp.Substring(12, 2) + timeZone;
                }
            }
            else
            {
                retorno = msgErros.RetornaErro(CodigosErro.ERRO_COMUNICACAO, ret_sat.mensagem);
            }

            if (ret_sat.EEEEE == "07000")
            {
                // The coupon number is read from side's nCFe tag and loses its leading zeros.
                retorno.nCFe = int.Parse(GetConteudoTag(side, "nCFe")).ToString();
                retorno.nSerieSAT = GetConteudoTag(side, "nserieSAT");

                string
                    xSideCar = string.Empty;

                var dest = GetConteudoTag(ret_sat.arquivoCFeBase64, "dest");

                if (!string.IsNullOrEmpty(dest))
                {
                    if (dest.Contains("CPF", StringComparison.CurrentCultureIgnoreCase)
                        || dest.Contains("CNPJ", StringComparison.CurrentCultureIgnoreCase))
                    {
                        xSideCar = GetConteudoTag(dest, "CPF");

                        if (string.IsNullOrEmpty(xSideCar))
                        {
                            xSideCar = GetConteudoTag(dest, "CNPJ");
                        }
                    }
                    else
                    {
                        xSideCar = dest;
                    }
                }

                retorno.xUrlDanfe = ret_sat.chaveConsulta + "|" + ret_sat.timeStamp + "|" + ret_sat.valorTotalCFe + "|" + xSideCar + "|" +
                ret_sat.assinaturaQRCOD;
                // The cancellation XML is compressed without the emptiness check used for sales.
                retorno.XmlCompactado = ret_sat.arquivoCFeBase64.EncodeToZIP();
            }

            if (string.IsNullOrEmpty(retorno.dhRetorno))
            {
                // Fills the time when the reply had no timestamp or was replaced by an error.
                retorno.dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
            }

            return retorno;
        }
    }
}
