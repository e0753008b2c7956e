/*
 * Wraps each MF-e operation as a public method that packs its arguments into an ordered parameter
 * list and passes it to Envia_Funcao_MFe, which is the only code here that talks to the fiscal
 * integrator. Envia_Funcao_MFe builds an Integrador XML request tagged with a fresh identifier,
 * writes it with GravaArquivo, waits for the reply with LerArquivo, and reduces that reply to a
 * single string. So the public methods report integrator trouble as text rather than exceptions:
 * the retorno content, a ClassName/Message summary, FALHA_COMUNICACAO_INTEGRADOR when nothing
 * usable came back, or an error message when the exchange throws.
 */
using System;
using Client.BLL.Classes.IntegradorFiscal;
using Client.BLL.Infrastructure;
using Client.BLL.Interfaces;
using Client.BLL.Produtos;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.External;
using Client.Common.Interfaces;

namespace Client.BLL.Produtos
{
    /// <summary>
    /// Uses inherited members for the transport (GetIdentificador, GravaArquivo, LerArquivo,
    /// IncludeCdata, FALHA_COMUNICACAO_INTEGRADOR); this class only supplies component and method
    /// names and shapes the parameters.
    /// </summary>
    public class MFe : AbstractIntegradorFiscal, IMFe
    {
        /// <summary>
        /// Written into the Componente Nome attribute and used as the first part of every request
        /// file name.
        /// </summary>
        private const string _COMPONENTE = "MF-e";
        /// <summary>
        /// Each method name is sent verbatim as the Metodo Nome attribute and is also part of the
        /// request file name, so changing one changes both the requested operation and the file
        /// written.
        /// </summary>
        private const string _METODO_ASSOCIAR_ASSINATURA = "AssociarAssinatura";
        private const string _METODO_ATIVAR_SAT = "AtivarSAT";
        private const string _METODO_ATUALIZAR_SOFTWARE_SAT = "AtualizarSoftwareSAT";
        private const string _METODO_BLOQUEAR_SAT = "BloquearSAT";
        private const string _METODO_CANCELAR_ULTIMA_VENDA = "CancelarUltimaVenda";
        private const string _METODO_COMUNICAR_CERTIFICADO_ICP_BRASIL = "ComunicarCertificadoIcpbrasil";
        private const string _METODO_CONSULTAR_NUMERO_SESSAO = "ConsultarNumeroSessao";
        private const string _METODO_CONSULTAR_SAT = "ConsultarSAT";
        private const string _METODO_CONSULTAR_STATUS_OPERACIONAL = "ConsultarStatusOperacional";
        private const string _METODO_DESBLOQUEAR_SAT = "DesbloquearSAT";
        private const string _METODO_ENVIAR_DADOS_VENDA = "EnviarDadosVenda";
        private const string _METODO_EXTRAIR_LOGS = "ExtrairLogs";
        private const string _METODO_TESTE_FIM_A_FIM = "TesteFimAFim";
        private const string _METODO_TROCAR_CODIGO_DE_ATIVACAO = "TrocarCodigoDeAtivacao";

        /// <summary>
        /// Sends one request and returns the reply as a string. Only failures inside the try block
        /// become error strings; GetIdentificador, the parameter loop and the first log call run
        /// before it, so their exceptions reach the caller.
        /// </summary>
        private string Envia_Funcao_MFe(string Componente, string Metodo, ParametrosIntegrador oParametros)
        {
            var result = "";
            // The identifier goes into the XML, into the file name and into LerArquivo, tying this
            // request to its reply; it is fetched once so all three agree.
            var identificador = GetIdentificador();
            var xml = $"<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                      $"<Integrador>" +
                      $"<Identificador><Valor>{identificador}</Valor></Identificador>" +
                      $"<Componente Nome=\"{Componente}\">" +
                      $"<Metodo Nome=\"{Metodo}\"><Parametros>";

            // Parameters are appended in list order, so the order each wrapper adds them is the
            // order of the Parametro elements. Values are interpolated as they are; only callers
            // that pass text through IncludeCdata change it.
            oParametros.Parametros.ForEach(obj => { xml += $"<Parametro><Nome>{obj.Nome}</Nome><Valor>{obj.Valor}</Valor></Parametro>"; });

            xml += $"</Parametros></Metodo></Componente></Integrador>";

            var inicioProcessamento = DateTime.Now;

            // For example, ConsultarSAT gives "MF-e" + "ConsultarSAT" + the identifier.
            var arquivo = Componente + Metodo + identificador;

            // The full request XML is logged, including every parameter value.
            _logger.LogAsInformation($"Componente={Componente} Metodo={Metodo} XML={xml}", nameof(Envia_Funcao_MFe));

            try
            {
                GravaArquivo(arquivo, xml);
                // The same configured timeout value is passed for both timing arguments.
                var retorno = LerArquivo(identificador, arquivo, Configuracoes.tempoTimeOutMFE,
                                         Configuracoes.tempoTimeOutMFE, true);

                if (!string.IsNullOrEmpty(retorno))
                {
                    // The normal path takes the content of the retorno tag as the result.
                    result = UtilTransformadores.GetConteudoTag(retorno, "retorno");
                    // A reply with no retorno tag is treated as an error reply and summarised as
                    // "ClassName=... Message=...". The Replace calls remove any opening tag left
                    // in what RetornarConteudoEntre returns. A reply holding an empty retorno tag
                    // skips this and falls through as empty.
                    if (string.IsNullOrEmpty(result) && !retorno.Contains("<retorno>"))
                    {
                        result = "ClassName=" + UtilTransformadores.RetornarConteudoEntre(retorno, "<ClassName>", "</ClassName>")
                                                       .Replace("<ClassName>", "");
                        result += " Message=" + UtilTransformadores.RetornarConteudoEntre(retorno, "<Message>", "</Message>")
                                                       .Replace("<Message>", "");
                    }
                }

                // Empty or whitespace results are reported as a communication failure. This covers
                // a null or empty reply, an empty retorno tag, and a whitespace-only retorno.
                if (string.IsNullOrWhiteSpace(result))
                {
                    _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(inicioProcessamento) +
                                             $"O integrador fiscal não respondeu dentro do prazo de timeout definido pelo sistema (Método={Metodo} Identificador={identificador})",
                                             nameof(Envia_Funcao_MFe));

                    // Callers get the FALHA_COMUNICACAO_INTEGRADOR text instead of an empty
                    // string, so a missing reply can be told apart from a real answer.
                    result = FALHA_COMUNICACAO_INTEGRADOR;
                    return result;
                }

                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(inicioProcessamento) + $"Método={Metodo} " +
                                         $"retorno: {result}", nameof(Envia_Funcao_MFe));

                return result;
            }
            catch (Exception ex)
            {
                _logger.LogAsError(ex, "Erro inesperado", nameof(Envia_Funcao_MFe));
                // The exception text, including its stack trace from ToString, is returned to the
                // caller as part of the message instead of being rethrown.
                return $"Ocorreu um erro no método {Metodo} do Integrador VFPe. Erro={ex}";
            }
        }

        /// <summary>
        /// Sends the session number, activation code, CNPJ and signature in that order. Like every
        /// wrapper here, it returns Envia_Funcao_MFe's string unchanged.
        /// </summary>
        public string AssociarAssinatura(int numeroSessao, string codigoDeAtivacao, string cnpjValue, string assinaturaCNPJs)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "cnpjValue", Valor = cnpjValue });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "assinaturaCNPJs", Valor = assinaturaCNPJs });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_ASSOCIAR_ASSINATURA, parametros);
        }

        /// <summary>
        /// Five parameters, including the subcommand and the cUf code, are passed through as given.
        /// </summary>
        public string AtivarSAT(int numeroSessao, int subComando, string codigoDeAtivacao, string cnpj, int cUf)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "subComando", Valor = subComando });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "cnpj", Valor = cnpj });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "cUf", Valor = cUf });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_ATIVAR_SAT, parametros);
        }

        public string AtualizarSoftwareSAT(int numeroSessao, string codigoDeAtivacao)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_ATUALIZAR_SOFTWARE_SAT, parametros);
        }

        public string BloquearSAT(int numeroSessao, string codigoDeAtivacao)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_BLOQUEAR_SAT, parametros);
        }

        /// <summary>
        /// Removes every occurrence of "CFe" from chave, so "CFe3519" becomes "3519". A null chave
        /// throws a NullReferenceException before anything is sent, because the Replace call runs
        /// outside Envia_Funcao_MFe's try block.
        /// </summary>
        public string CancelarUltimaVenda(int numeroSessao, string codigoDeAtivacao, string chave, string dadosCancelamento)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "chave", Valor = chave.Replace("CFe", "") });
            // The cancellation payload goes through IncludeCdata before it is interpolated into
            // the request XML.
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "dadosCancelamento", Valor = IncludeCdata(dadosCancelamento) });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_CANCELAR_ULTIMA_VENDA, parametros);
        }

        public string ComunicarCertificadoIcpbrasil(int numeroSessao, string codigoDeAtivacao, string certificado)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "certificado", Valor = certificado });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_COMUNICAR_CERTIFICADO_ICP_BRASIL, parametros);
        }

        /// <summary>
        /// numeroSessao identifies this request, while cNumeroDeSessao is the earlier session being
        /// asked about; both are sent as separate parameters.
        /// </summary>
        public string ConsultarNumeroSessao(int numeroSessao, string codigoDeAtivacao, int cNumeroDeSessao)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "cNumeroDeSessao", Valor = cNumeroDeSessao });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_CONSULTAR_NUMERO_SESSAO, parametros);
        }

        /// <summary>
        /// The only wrapper that sends no activation code.
        /// </summary>
        public string ConsultarSAT(int numeroSessao)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_CONSULTAR_SAT, parametros);
        }

        public string ConsultarStatusOperacional(int numeroSessao, string codigoDeAtivacao)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_CONSULTAR_STATUS_OPERACIONAL, parametros);
        }

        public string DesbloquearSAT(int numeroSessao, string codigoDeAtivacao)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_DESBLOQUEAR_SAT, parametros);
        }

        public string EnviarDadosVenda(int numeroSessao, string codigoDeAtivacao, string dadosVenda, string nrDocumento)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });
            // The sale payload goes through IncludeCdata, unlike nrDocumento, which is inserted as
            // it is.
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "dadosVenda", Valor = IncludeCdata(dadosVenda) });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "nrDocumento", Valor = nrDocumento });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_ENVIAR_DADOS_VENDA, parametros);
        }

        public string ExtrairLogs(int numeroSessao, string codigoDeAtivacao)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_EXTRAIR_LOGS, parametros);
        }

        /// <summary>
        /// Base arguments are passed in a different order from this constructor's parameters (db
        /// before logger). _logger is set again here after the base constructor runs.
        /// </summary>
        public MFe(Configuracoes configuracoes, IRequisicaoIntegradorBll requisicaoIntegradorBLL, IRetornoAutorizacoesBll retornoAutorizacoesBLL,
                   ILoggerAdapter logger, ClientCoreDBContext db) : base(configuracoes, requisicaoIntegradorBLL, retornoAutorizacoesBLL, db, logger)
        {
            _logger = logger;
        }

        public string TesteFimAFim(int numeroSessao, string codigoDeAtivacao, string dadosVenda)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });
            // Uses the same IncludeCdata handling for the test sale payload as EnviarDadosVenda.
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "dadosVenda", Valor = IncludeCdata(dadosVenda) });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_TESTE_FIM_A_FIM, parametros);
        }

        /// <summary>
        /// Sends the new code and its confirmation as separate parameters; the code here does not
        /// check that they match.
        /// </summary>
        public string TrocarCodigoDeAtivacao(int numeroSessao, string codigoDeAtivacao, int opcao, string novoCodigo, string confNovoCodigo)
        {
            var parametros = new ParametrosIntegrador();
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "numeroSessao", Valor = numeroSessao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "codigoDeAtivacao", Valor = codigoDeAtivacao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "opcao", Valor = opcao });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "novoCodigo", Valor = novoCodigo });
            parametros.Parametros.Add(new ParametroIntegrador { Nome = "confNovoCodigo", Valor = confNovoCodigo });

            return Envia_Funcao_MFe(_COMPONENTE, _METODO_TROCAR_CODIGO_DE_ATIVACAO, parametros);
        }
    }
}
