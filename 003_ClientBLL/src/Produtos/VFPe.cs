/*
 * Runs the VFP-e fiscal-validator flow for card payments. Each exchange is kept as a chain of
 * RequisicaoIntegrador rows linked through ID_parent: Etapa 1 is the payment send, Etapa 2 rows
 * carry the queue id, and Etapa 4 is the fiscal response, while Status 1 marks a sent row, 2 a
 * finished one and 4 a row waiting for retry. IniciarVenda validates a sale and records the
 * payment send. FinalizaProcessosIntegrador later takes Status 4 rows, rebuilds the payment or
 * fiscal response from stored XML and card data, and passes it through RespostaFiscal, which
 * writes the request, reads the reply and sets the row to 2 or back to 4.
 * SincronizaConciliacoesIntegradorComCentral posts finished responses to the central web API, and
 * GetRetornoConciliacaoByChaveNota answers reconciliation queries from the same rows or, when none
 * exist, from that API. Both of these walk the parent chain to collect IdFila, IdPagamento and the
 * root request id.
 */
#region 

using Client.BLL.Classes.IntegradorFiscal;
using Client.BLL.Common;
using Client.BLL.Infrastructure;
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.External;
using Client.Common.External.Model;
using Client.Common.Helpers;
using Client.Common.Interfaces;
using Client.Common.Models;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;

#endregion

namespace Client.BLL.Produtos {
    public class VFPe : AbstractIntegradorFiscal,IVFPe {
        #region Constantes e Campos

        /// <summary>
        /// Component name stamped on the request rows created here and inside the fiscal-response
        /// XML; the two method-name constants below fill the Metodo column and the XML method name
        /// in the same way.
        /// </summary>
        private const string _COMPONENTE = "VFP-e";
        private const string _METODO_ENVIAR_PAGAMENTO = "EnviarPagamento";
        private const string _METODO_RESPOSTA_FISCAL = "RespostaFiscal";

        /// <summary>
        /// Created in the constructor over the inherited context instead of being injected;
        /// SincronizaConciliacoesIntegradorComCentral reads the notes still pending in contingency
        /// through it.
        /// </summary>
        private readonly AutorizacoesPendentesBll _autorizacoesPendentesBLL;
        private readonly IDadosPagamentoCartaoBll _dadosPagamentoCartaoBLL;
        private readonly IErros _erros;
        private readonly IJsonBll _jsonBLL;

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Reads one named value from an integrator XML: the first child of each Parametro element
        /// holds the name and the last child holds the value. The name comparison ignores case, so
        /// asking for "IdFila" finds the parameter written as "idFila" by GeraXMLRespostaFiscal.
        /// The first match wins, and an absent name yields an empty string, which the Convert and
        /// Guid.Parse calls of the callers reject by throwing.
        /// </summary>
        private static String GetValorParametro(String xml, String tag) {
            String retorno = String.Empty;

            XmlDocument doc = new();
            // LoadXml throws on empty or malformed text; inside FinalizaProcessosIntegrador that
            // exception is absorbed by the per-item catch, so only the current item is dropped.
            doc.LoadXml(xml);

            foreach (XmlNode parametro in doc.GetElementsByTagName("Parametro")) {

                if (parametro.FirstChild.InnerText.ToUpper().Equals(tag.ToUpper())) {
                    retorno = parametro.LastChild.InnerText;
                    break;
                }

            }
            return retorno;
        }

        /// <summary>
        /// Turns a Base64-encoded XML into the text DANFE used as ImpressaoFiscal. Any failure in
        /// decoding or generation is logged and an empty string is returned, so the fiscal response
        /// is still sent, just without a printout.
        /// </summary>
        private String CreateImpressaoFiscal(string xmlCompactado) {

            String retorno = String.Empty;

            try {

                String xml = xmlCompactado.ToBase64Decode();
                retorno = new DanfeGenerator.DanfeGenerator().GenerateDanfeText(xml);
            }
            catch (Exception erro) {
                _logger.LogAsError(erro, "Ocorreu um erro ao gerar a DANFE texto.", "CreateImpressaoFiscal");
            }

            return retorno;

        }
        
        /// <summary>
        /// Records an Etapa 1, Status 1 request row with an empty XmlEnvio and returns an approval
        /// built locally. CodigoResposta is AP and StatusPagamento is EnviadoAoValidador.
        /// IdPagamento is the current tick count plus a random number below 999,999,999, and
        /// IdReferenciaClient is the id the row received on insert.
        /// </summary>
        private RetornoIntegrador EnviarPagamento(EnviarPagamentoEntity enviarPagamentoEntity) {

            var oRequisicaoIntegradorDTO = new RequisicaoIntegrador {
                Componente = _COMPONENTE,
                Metodo = _METODO_ENVIAR_PAGAMENTO,
                DataEnvio = DateTime.Now,
                Identificador = enviarPagamentoEntity.Identificador,
                XmlEnvio = string.Empty,
                Etapa = 1,
                Status = 1,
                Cnpj = enviarPagamentoEntity.Cnpj
            };

            // Add returns the stored row; its generated Id_requisicaoIntegrador is the value later
            // steps point back to through ID_parent.
            oRequisicaoIntegradorDTO = RequisicaoIntegradorBLL.Add(oRequisicaoIntegradorDTO);

            //Utilizado para o método mockado
            var retorno = new RetornoIntegrador {
                CodigoResposta = "AP",
                ValorReposta = (DateTime.Now.Ticks + new Random().Next(999999999)).ToString(),
                IdReferenciaClient = (long)oRequisicaoIntegradorDTO.Id_requisicaoIntegrador,
                IdPagamento = DateTime.Now.Ticks + new Random().Next(999999999)
            };
            // The message quotes the same IdPagamento that the caller receives, so both identify
            // the transaction the same way.
            retorno.Mensagem = "Pagamento enviado com sucesso ao validador fiscal! O ID da transação para acompanhar o status e identificá-la no portal de ajustes é " + retorno.IdPagamento;
            retorno.StatusPagamento = "EnviadoAoValidador";

            return retorno;
        }

        /// <summary>
        /// MÉTODO NOVO
        /// </summary>
        /// <returns></returns>
        private String GeraXMLRespostaFiscal(RespostaFiscalEntity respostaFiscalEntity) {

            // Serializes an IntegradorFiscal envelope naming the VFP-e component, the
            // RespostaFiscal method, a constructor built from the validator key and nine response
            // parameters. It then HTML-decodes the whole string, so any entity the serializer
            // escaped comes back literal (&lt; becomes <) and the section IncludeCdata puts around
            // ImpressaoFiscal stays markup. The parameter names used here are the ones
            // GetValorParametro reads back when an Etapa 4 row is retried.
            String retorno = HttpUtility.HtmlDecode(UtilCommon.ObjectToStringXML(new Classes.IntegradorFiscal.IntegradorFiscal {
                Identificador = {
                    Valor = respostaFiscalEntity.Identificador
                },
                Componente= {
                    Nome= _COMPONENTE,
                    Metodo =  {
                        Nome = _METODO_RESPOSTA_FISCAL,
                        Construtor= CriaConstrutorIntegrador(respostaFiscalEntity.ChaveAcessoValidador),
                        Parametros={
                            Parametros= { 
                                new ParametroIntegrador {Nome="idFila",Valor= respostaFiscalEntity.IdFila.ToString() },
                                new ParametroIntegrador {Nome="ChaveAcesso",Valor= respostaFiscalEntity.ChaveAcesso },
                                new ParametroIntegrador {Nome="Nsu",Valor= respostaFiscalEntity.Nsu },
                                new ParametroIntegrador {Nome="NumerodeAprovacao",Valor= respostaFiscalEntity.NumerodeAprovacao },
                                new ParametroIntegrador {Nome="Bandeira",Valor= respostaFiscalEntity.Bandeira },
                                new ParametroIntegrador {Nome="Adquirente",Valor= respostaFiscalEntity.Adquirente },
                                new ParametroIntegrador {Nome="Cnpj",Valor= respostaFiscalEntity.Cnpj },
                                new ParametroIntegrador {Nome="ImpressaoFiscal",Valor= IncludeCdata(respostaFiscalEntity.ImpressaoFiscal) },
                                new ParametroIntegrador {Nome="NumeroDocumento",Valor= respostaFiscalEntity.NumeroDocumento }
                            }
                        }
                    }
                }
            }));

            return retorno;
        }

        /// <param name="idRequisicaoIntegracao">Chave Primaria da tabela de requisicoes_integrador, no caso do ultimo Filho</param>
        private String GetCnpj(Int64 idRequisicaoIntegracao) {

            // Follows the chain upward from the given request. An Etapa 1 row yields the Cnpj
            // parameter of its XmlEnvio, and any other row recurses into its ID_parent. A missing
            // row, or a chain whose root is not Etapa 1, leaves the result null.
            String cnpj = null;
            RequisicaoIntegrador oRequisicaoIntegracao = null;

            //Possui poucos requisições na tabela por cnpj
            oRequisicaoIntegracao = RequisicaoIntegradorBLL.Get(idRequisicaoIntegracao);
            if (oRequisicaoIntegracao != null) {
                //Recupera o valor do parâmetro Cnpj da etapa de envio do pagamento
                if (oRequisicaoIntegracao.Etapa == 1) {
                    cnpj = GetValorParametro(oRequisicaoIntegracao.XmlEnvio, "Cnpj");
                }
                else {
                    if (oRequisicaoIntegracao.ID_parent.HasValue) {
                        cnpj = GetCnpj(oRequisicaoIntegracao.ID_parent.Value);//Recursivamente voce chama o método pra recuperar o Cnpj, quando nao encontrar a etpaa 1 da transacao do integrador
                    }
                }
            }

            return cnpj;
        }

        /// <summary>
        /// Extracts the authorized SAT XML from the pipe-separated retornoSAT field and renders it
        /// as text DANFE. The XML is the seventh field (index 6), so a null retornoSAT, a return
        /// with fewer than seven fields or a blank seventh field logs the JSON id and yields an
        /// empty string.
        /// </summary>
        private string GetDanfeFromJson(JsonTable json, DateTime dtInicio) {

            string impressaoFiscal = string.Empty;

            //Trata o Json autorizado
            string[] splitRetornoSAT = json.retornoSAT?.Split('|');
            string nfce = splitRetornoSAT != null && splitRetornoSAT.Length > 6 ? splitRetornoSAT[6] : null;
            if (string.IsNullOrWhiteSpace(nfce)) {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + "Não foi encontrado o XML autorizado no banco do client. Json Id "+json.Id_json, "GetDanfeFromJson");
                return impressaoFiscal;
            }

            impressaoFiscal = CreateImpressaoFiscal(nfce);
            return impressaoFiscal;
        }

        /// <summary>
        /// Slices the 44-digit access key by its standard layout: characters 6–19 are the issuer
        /// CNPJ, 22–24 the series and 25–33 the note number. For example, "001" at index 22 and
        /// "000012345" at index 25 give series 1 and number 12345. The key must be at least 34
        /// characters long, with digits in those slices. Only GPOS rows flagged
        /// AutorizadaIntegrador qualify; the first match is returned, or null when none qualifies.
        /// </summary>
        private RetornoAutorizacoes GetRetornoAutorizacoesByChaveNota(string chaveNota )
        {
            long numeroNota = Convert.ToInt64(chaveNota.Substring(25, 9));
            int serie = Convert.ToInt32(chaveNota.Substring(22, 3));
            string cnpj = chaveNota.Substring(6, 14);

            //Vai buscar um retorno de autorizacoes de maneira mais assertiva possível, caso haja coincidencias de numeroNota,serie e cnpj
            var retornoAutorizacoes = RetornoAutorizacoesBLL.GetRetornoAutorizacoes()
                                                                                  .Where(o => o.numeroNota == numeroNota
                                                                                  && o.serie == serie
                                                                                  && o.cnpj.Equals(cnpj)
                                                                                  && o.id_produto == (int)Client.Common.Models.Produtos.GPOS //somente GPOS possui integração
                                                                                  && o.AutorizadaIntegrador).FirstOrDefault();
            return retornoAutorizacoes;
        }

        /// <summary>
        /// Builds the fiscal-response XML and persists it on a request row. When
        /// UtilizaRepostaFiscal is true, it passes the XML to GravaArquivo under the entity's
        /// Identificador, and RetornoRespostaFiscal then reads the reply under that same
        /// identifier. Any exception is logged and rethrown wrapped, so the catch of the caller
        /// decides what happens to the item.
        /// </summary>
        private RetornoIntegrador RespostaFiscal(Boolean UtilizaRepostaFiscal, RespostaFiscalEntity respostaFiscalEntity, int idParent, int? idJson, int? idNota, RequisicaoIntegrador requisicaoIntegrador = null) {

            var dtInicio = DateTime.Now;

            try {

                string retorno = GeraXMLRespostaFiscal(respostaFiscalEntity);
                _logger.LogAsInformation("respostaFiscalEntity", respostaFiscalEntity, methodName: _METODO_RESPOSTA_FISCAL);
                _logger.LogAsInformation("Xml Gerado", UtilTransformadores.GetXmlSemEspaco(retorno));

                // This empty instance is always replaced by one of the two branches below: a new
                // row, or the row passed in.
                var oRequisicaoIntegradorDTO = new RequisicaoIntegrador();
                //Só é informado para as etapas de Resposta Fiscal
                if (requisicaoIntegrador == null)
                {
                    // First attempt: a new Etapa 4 row is inserted under idParent and keeps the
                    // JSON or note id, which later lets GetRetornoConciliacaoByChaveNota find it
                    // by access key.
                    oRequisicaoIntegradorDTO = new RequisicaoIntegrador
                    {
                        Componente = _COMPONENTE,
                        Metodo = _METODO_RESPOSTA_FISCAL,
                        DataEnvio = DateTime.Now,
                        Identificador = respostaFiscalEntity.Identificador,
                        XmlEnvio = UtilTransformadores.GetXmlSemEspaco(retorno),
                        Etapa = 4,//Etapa da resposta Fiscal
                        Status = 1,
                        ID_parent = idParent, //Parent é usado para amarrar a resposta fiscal com a etapa anterior, podendo respeitar várias etapas distintas anteriores.
                        Id_json = idJson,
                        Id_nota = idNota,
                        Cnpj = respostaFiscalEntity.Cnpj
                    };

                    oRequisicaoIntegradorDTO = RequisicaoIntegradorBLL.Add(oRequisicaoIntegradorDTO);
                }
                else {
                    // Retry path: the same row is refreshed with the new Identificador and XML and
                    // set back to Status 1, keeping its id, Etapa and parent, so no second Etapa 4
                    // row appears in the chain.
                    oRequisicaoIntegradorDTO = requisicaoIntegrador;
                    oRequisicaoIntegradorDTO.DataEnvio = DateTime.Now;
                    oRequisicaoIntegradorDTO.Identificador = respostaFiscalEntity.Identificador;
                    oRequisicaoIntegradorDTO.XmlEnvio = UtilTransformadores.GetXmlSemEspaco(retorno);
                    oRequisicaoIntegradorDTO.Status = 1;

                    RequisicaoIntegradorBLL.Update(oRequisicaoIntegradorDTO);
                }

                // With the flag off nothing is written, and RetornoRespostaFiscal finds no reply
                // and parks the row at Status 4.
                if (UtilizaRepostaFiscal)
                {
                    GravaArquivo(respostaFiscalEntity.Identificador, retorno);
                }
                return RetornoRespostaFiscal(UtilizaRepostaFiscal, oRequisicaoIntegradorDTO, respostaFiscalEntity.Identificador, dtInicio);

            }
            catch (Exception erro) {
                _logger.LogAsError(erro, "Erro inesperado", _METODO_RESPOSTA_FISCAL);
                throw new Exception("Ocorreu um erro no método RespostaFiscal do Integrador VFPe.", erro);
            }

        }

        /// <summary>
        /// Reads the validator's reply for the identifier and settles the row. No reply, or the
        /// flag off, sets Status 4 and returns null. Otherwise the reply is stored along with its
        /// IdFila as NSU and the receipt time, and Status becomes 2 when Retorno parses to a
        /// positive integer, else 4. For example, Retorno "3" gives Status 2, while "0", "-1",
        /// empty or non-numeric text gives Status 4.
        /// </summary>
        private RetornoIntegrador RetornoRespostaFiscal(Boolean UtilizaRepostaFiscal, RequisicaoIntegrador oRequisicaoIntegrador, string identificador, DateTime dtInicio) {

            string retorno = "";

            if (UtilizaRepostaFiscal)
            {
                retorno = LerArquivo(identificador);
            }

            if (string.IsNullOrWhiteSpace(retorno))
            {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + (UtilizaRepostaFiscal ? FALHA_COMUNICACAO_INTEGRADOR : "Solicitado não utilizar Resposta Fiscal"), "RetornoRespostaFiscal");
                oRequisicaoIntegrador.Status = 4;
                RequisicaoIntegradorBLL.Update(oRequisicaoIntegrador);
                return null;
            }

            //Verifica se retornou a exception do Integrador
            bool exceptionRetorno = retorno.Contains("<InnerException>");

            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + "Xml Retorno", exceptionRetorno ? retorno : retorno.GetXmlSemEspaco());

            //Monitar os campos Retorno e Descricao
            var retornoIntegrador = exceptionRetorno ? new RetornoIntegrador() : GeraRetornoIntegrador(retorno);

            oRequisicaoIntegrador.NSU = retornoIntegrador.IdFila;
            oRequisicaoIntegrador.DataRecebimento = DateTime.Now;
            oRequisicaoIntegrador.XmlRecebido = exceptionRetorno ? retorno : retorno.GetXmlSemEspaco();

            //Só é verificado se iniciou ou não
            int.TryParse(retornoIntegrador.Retorno, out var sincronizado);
            // Only this Status 2 outcome lets the row be picked up by the synchronization and
            // reconciliation methods, which filter on Status 2 with Etapa 4.
            if (sincronizado > 0) {
                oRequisicaoIntegrador.Status = 2;//Só sincroniza essa determinada transação se conseguiu integrar com o validador

            }
            else {

                oRequisicaoIntegrador.Status = 4;//Volta para ter NOVA TENTATIVA, mas é capaz de desistir
            }

            RequisicaoIntegradorBLL.Update(oRequisicaoIntegrador);

            // The caller receives the row id, tying the returned result to the stored request.
            retornoIntegrador.IdReferenciaClient = (long)oRequisicaoIntegrador.Id_requisicaoIntegrador;

            // The output for this identifier is deleted once the reply is stored, whichever status
            // it produced, so a later read under the same identifier cannot see it again.
            ExcluirArquivo(IntegradorOutput, identificador);

            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio), retornoIntegrador, methodName: "RetornoRespostaFiscal");

            return retornoIntegrador;

        }

        /// <summary>
        /// Returns null when the object passes, or an error RetornoPadrao: Nfce028 for a null
        /// object, and Nfce037 listing every missing field joined by commas. Only
        /// EnviarPagamentoEntity is checked field by field; a non-null object of any other type
        /// passes.
        /// </summary>
        private RetornoPadrao VerificaDadosObrigatorios(object objeto) {

            RetornoPadrao retorno = null;

            if (objeto == null) {
                return  msgErros.RetornaErro(CodigosErro.Nfce028);
            }

            List<string> listaDadosObrigatoriosFaltantes = new();

            if (objeto.GetType() == typeof(EnviarPagamentoEntity))
            {
                EnviarPagamentoEntity enviarPagamentoEntity = (EnviarPagamentoEntity)objeto;

                //obrigatorios
                if (String.IsNullOrWhiteSpace(enviarPagamentoEntity.ChaveRequisicao.ToString())) { listaDadosObrigatoriosFaltantes.Add("ChaveRequisicao"); }
                if (String.IsNullOrWhiteSpace(enviarPagamentoEntity.Cnpj)) { listaDadosObrigatoriosFaltantes.Add("Cnpj"); }
                if (String.IsNullOrWhiteSpace(enviarPagamentoEntity.CodigoMoeda)) { listaDadosObrigatoriosFaltantes.Add("CodigoMoeda"); }
                // Estabelecimento 0 is accepted and only negatives fail, while ValorTotalVenda
                // must be strictly positive, so 0.00 is reported as missing.
                if (enviarPagamentoEntity.Estabelecimento < 0) { listaDadosObrigatoriosFaltantes.Add("Estabelecimento"); }
                if (String.IsNullOrWhiteSpace(enviarPagamentoEntity.OrigemPagamento)) { listaDadosObrigatoriosFaltantes.Add("OrigemPagamento"); }
                if (String.IsNullOrWhiteSpace(enviarPagamentoEntity.SerialPos)) { listaDadosObrigatoriosFaltantes.Add("SerialPos"); }
                if (enviarPagamentoEntity.ValorTotalVenda <= 0) { listaDadosObrigatoriosFaltantes.Add("ValorTotalVenda"); }
                //opcionais, mas para consumo pelo MID é necessário informar pois ficam armazenados
                if (!enviarPagamentoEntity.HabilitarMultiplosPagamentos.HasValue) { listaDadosObrigatoriosFaltantes.Add("HabilitarMultiplosPagamentos"); }
                if (!enviarPagamentoEntity.HabilitarControleAntiFraude.HasValue) { listaDadosObrigatoriosFaltantes.Add("HabilitarControleAntiFraude"); }
                if (!enviarPagamentoEntity.EmitirCupomNFCE.HasValue) { listaDadosObrigatoriosFaltantes.Add("EmitirCupomNFCE"); }

                // Example: a blank Cnpj together with a null EmitirCupomNFCE produces Nfce037 with
                // "Cnpj,EmitirCupomNFCE", listed in the order the checks run.
                if (listaDadosObrigatoriosFaltantes.Any()) {
                    retorno = _erros.RetornaErro(CodigosErro.Nfce037, string.Join(",", listaDadosObrigatoriosFaltantes));
                }
            }

            return retorno;

        }
        #endregion

        #region Interface do Integrador
        /// <summary>
        /// Retry job for requests left at Status 4. An Etapa 2 row gets a new fiscal response built
        /// from card data and either the authorized SAT JSON or the NFC-e authorization, sent as a
        /// new Etapa 4 child. An Etapa 4 row is resent from the parameters already in its XmlEnvio,
        /// and rows of other steps are passed over. Each item has its own catch, so a failure is
        /// logged and the loop moves on; the outer catch handles failures outside that block, such
        /// as fetching the list.
        /// </summary>
        public void FinalizaProcessosIntegrador() {

            RespostaFiscalEntity respostaFiscalEntity;
            // retorno lives outside the loop, so it may still hold an earlier item's result; the
            // IdFila choice below reads it only when salvoEmArmazenamentoLocal is true, which
            // means it was just reassigned by the resend.
            RetornoIntegrador retorno = null;

            _logger.LogAsDebug("Início da execução de métodos de Finalização de Processos do Integrador.", methodName: nameof(FinalizaProcessosIntegrador));

            string mensagem = "";

            try {

                //Etapa 2 (Envio de Pagamento Sucesso); etapa 3 (Reponse enviada com Sucesso /Processo chegou ao Fim)
                IList<RequisicaoIntegrador> processosPendentes = RequisicaoIntegradorBLL.GetByStatus(4); //Vai novamente enviar caso a resposta fiscal não tenha chegado
                if (processosPendentes != null && processosPendentes.Any()) {

                    foreach (var itemPendente in processosPendentes) {

                        // The service-window check runs before each item; when it fails, the whole
                        // method returns and the remaining items wait for the next run.
                        if (!_utilRetorno.Executar_Servicos(DateTime.Now))
                            return;

                        var dtInicio = DateTime.Now;

                        try {

                            if (itemPendente.Etapa == 2) {

                                RequisicaoIntegrador reqInt = RequisicaoIntegradorBLL.Get(itemPendente.ID_parent.Value);//Recupera a etapa 1
                                // This identifier is used only for a resend; the fiscal response
                                // built below gets a fresh one of its own.
                                String identificador = AbstractIntegradorFiscal.GetIdentificador();

                                // The stored reply of the Etapa 1 row decides whether the payment
                                // has to be sent again. A reply mentioning
                                // SalvoEmArmazenamentoLocal triggers a resend whose values are
                                // parsed back from the original XmlEnvio; a blank or unparsable
                                // value throws and drops just this item.
                                bool salvoEmArmazenamentoLocal = reqInt.XmlRecebido.Contains("SalvoEmArmazenamentoLocal");

                                if (salvoEmArmazenamentoLocal) {
                                    var enviarPagamentoEntity = new EnviarPagamentoEntity() {
                                        Identificador = identificador,
                                        ChaveAcessoValidador = GetValorParametro(reqInt.XmlEnvio, "ChaveAcessoValidador"),
                                        ChaveRequisicao = Guid.Parse(GetValorParametro(reqInt.XmlEnvio, "ChaveRequisicao")),
                                        Estabelecimento = Convert.ToInt32(GetValorParametro(reqInt.XmlEnvio, "Estabelecimento")),
                                        SerialPos = GetValorParametro(reqInt.XmlEnvio, "SerialPos"),
                                        Cnpj = GetValorParametro(reqInt.XmlEnvio, "Cnpj"),
                                        IcmsBase = Convert.ToDecimal(GetValorParametro(reqInt.XmlEnvio, "IcmsBase")),
                                        ValorTotalVenda = Convert.ToDecimal(GetValorParametro(reqInt.XmlEnvio, "ValorTotalVenda")),
                                        HabilitarMultiplosPagamentos = Convert.ToBoolean(GetValorParametro(reqInt.XmlEnvio, "HabilitarMultiplosPagamentos")),
                                        HabilitarControleAntiFraude = Convert.ToBoolean(GetValorParametro(reqInt.XmlEnvio, "HabilitarControleAntiFraude")),
                                        CodigoMoeda = GetValorParametro(reqInt.XmlEnvio, "CodigoMoeda"),
                                        EmitirCupomNFCE = Convert.ToBoolean(GetValorParametro(reqInt.XmlEnvio, "EmitirCupomNFCE")),
                                        OrigemPagamento = GetValorParametro(reqInt.XmlEnvio, "OrigemPagamento")
                                    };

                                    retorno = EnviarPagamento(enviarPagamentoEntity);

                                    // A resend that again comes back null or stored locally leaves
                                    // this row at Status 4, so the next run retries it from the
                                    // start.
                                    if(retorno == null || retorno.StatusPagamento.Equals("SalvoEmArmazenamentoLocal"))
                                    {
                                       _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + " Não foi possível obter um retorno do Integrador para concluir o processo" + (retorno == null ? "" : " com o ID " + retorno.IdReferenciaClient), retorno, methodName: "FinalizaProcessosIntegrador");
                                        continue;
                                    }
                                }

                                //Recupera dados do pagamento
                                DadosPagamentoCartao dadosPagamentoCartao = _dadosPagamentoCartaoBLL.GetByRequisicao(itemPendente.Id_requisicaoIntegrador);

                                if (dadosPagamentoCartao != null) {

                                    JsonTable json = null;
                                    RetornoAutorizacoes retornoAutorizacoes = null;
                                    int? idJson = null;
                                    int? idNota = null;
                                    string chaveAcesso = null;

                                    // A SAT sale carries Id_json and an NFC-e carries Id_nota.
                                    // When a JSON row exists it supplies ChaveAcesso,
                                    // NumeroDocumento and the printout, while an NFC-e response
                                    // goes out with an empty ImpressaoFiscal.
                                    if (itemPendente.Id_json != null) {
                                        json = _jsonBLL.Get(itemPendente.Id_json.Value);
                                        idJson = json.Id_json;
                                    }

                                    if (itemPendente.Id_nota != null) {
                                        // The NFC-e access key is read from the zipped
                                        // authorization JSON stored with the note.
                                        retornoAutorizacoes = RetornoAutorizacoesBLL.GetRetornoAutorizacoes().Where(o => o.id_nota == itemPendente.Id_nota.Value).FirstOrDefault();
                                        idNota = retornoAutorizacoes.id_nota;
                                        chaveAcesso = JsonSerializerHelper.Deserialize<RetornoPadrao>(retornoAutorizacoes.jsonretornoAutorizacao.DecodeToZIP()).chNFe;
                                    }

                                    // IdFila is the IdPagamento of the resend when one happened,
                                    // otherwise the NSU stored on the Etapa 1 row. The CNPJ is
                                    // always taken from the original payment XML, not from the
                                    // card data.
                                    respostaFiscalEntity = new RespostaFiscalEntity() {
                                        Identificador = AbstractIntegradorFiscal.GetIdentificador(),
                                        ChaveAcessoValidador = dadosPagamentoCartao.ChaveAcessoValidador,
                                        IdFila = salvoEmArmazenamentoLocal ? retorno.IdPagamento : reqInt.NSU.Value,
                                        ChaveAcesso = json == null ? chaveAcesso : json.chave_Autorizacao,
                                        Nsu = dadosPagamentoCartao.CodigoPagamento,
                                        NumerodeAprovacao = dadosPagamentoCartao.CodigoAutorizacao,
                                        Bandeira = dadosPagamentoCartao.Tipo,
                                        Adquirente = dadosPagamentoCartao.InstituicaoFinanceira,
                                        Cnpj = GetValorParametro(reqInt.XmlEnvio, "Cnpj"),
                                        NumeroDocumento = json == null ? retornoAutorizacoes.numeroNota.ToString() : json.nCFe_SAT,
                                        ImpressaoFiscal = json == null ? string.Empty : GetDanfeFromJson(json, dtInicio)
                                    };
                                    
                                    // The Etapa 2 row becomes the parent of the new Etapa 4 row.
                                    // Afterwards the Etapa 2 row is closed with Status 2
                                    // regardless of the reply, because further retries continue on
                                    // the child, which RetornoRespostaFiscal left at 2 or 4.
                                    retorno = RespostaFiscal(true, respostaFiscalEntity, itemPendente.Id_requisicaoIntegrador, idJson, idNota);

                                    ExcluirArquivo(IntegradorOutput, itemPendente.Identificador);
                                    itemPendente.Status = 2;

                                    RequisicaoIntegradorBLL.Update(itemPendente);

                                    if (retorno == null || Convert.ToInt32(retorno.Retorno) == 0) {
                                        mensagem = " Os dados da requisição no obtiveram retorno do Integrador. ID requisição: " + itemPendente.Id_requisicaoIntegrador;
                                    }
                                    else {
                                        mensagem = " Os dados da requisição foram finalizados. ID retorno: " + retorno.Retorno;
                                    }
                                }
                                else {
                                    mensagem = " Os dados de pagamento não foram informados. ID requisição: " + itemPendente.Id_requisicaoIntegrador;
                                }

                                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + mensagem, "FinalizaProcessosIntegrador");
                            }
                            else if (itemPendente.Etapa == 4) {

                                // Every field is read back from the XML this row sent last time,
                                // so a retry resends identical values under a new Identificador.
                                // Names match regardless of case, so "IdFila" finds "idFila", and
                                // ImpressaoFiscal comes back as the text inside its CDATA section.
                                respostaFiscalEntity = new RespostaFiscalEntity() {
                                    Identificador = AbstractIntegradorFiscal.GetIdentificador(),
                                    ChaveAcessoValidador = GetValorParametro(itemPendente.XmlEnvio, "ChaveAcessoValidador"),
                                    IdFila = Convert.ToInt64(GetValorParametro(itemPendente.XmlEnvio, "IdFila")),
                                    ChaveAcesso = GetValorParametro(itemPendente.XmlEnvio, "ChaveAcesso"),
                                    Nsu = GetValorParametro(itemPendente.XmlEnvio, "Nsu"),
                                    NumerodeAprovacao = GetValorParametro(itemPendente.XmlEnvio, "NumerodeAprovacao"),
                                    Bandeira = GetValorParametro(itemPendente.XmlEnvio, "Bandeira"),
                                    Adquirente = GetValorParametro(itemPendente.XmlEnvio, "Adquirente"),
                                    Cnpj = GetValorParametro(itemPendente.XmlEnvio, "Cnpj"),
                                    NumeroDocumento = GetValorParametro(itemPendente.XmlEnvio, "NumeroDocumento"),
                                    ImpressaoFiscal = GetValorParametro(itemPendente.XmlEnvio, "ImpressaoFiscal")
                                };

                                // Passing the row itself makes RespostaFiscal update it in place
                                // instead of inserting a second Etapa 4 row.
                                retorno = RespostaFiscal(true, respostaFiscalEntity, itemPendente.Id_requisicaoIntegrador,itemPendente.Id_json,itemPendente.Id_nota, itemPendente);

                                // Só é verificado se iniciou ou não
                                int.TryParse(retorno?.Retorno, out var statusEnvio);
                                if (retorno == null || statusEnvio == 0)
                                {
                                    mensagem = " Os dados da requisição no obtiveram retorno do Integrador. ID requisição: " + itemPendente.Id_requisicaoIntegrador;
                                }
                                else
                                {
                                    mensagem = " Os dados da requisição foram finalizados. ID retorno: " + retorno.Retorno;
                                }

                                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + mensagem, "FinalizaProcessosIntegrador");
                            }
                        }
                        catch (Exception erroFilho) {
                            _logger.LogAsError(erroFilho, "Item Pendente: " + itemPendente.Id_requisicaoIntegrador, "FinalizaProcessosIntegrador");
                        }
                    }
                }

            }
            catch (Exception erroPai) {
                _logger.LogAsError(erroPai, "Erro inesperado", "FinalizaProcessosIntegrador");
            }
        }

        /// <summary>
        /// inclusão de requisições de integrador na conciliação
        /// </summary>
        /// <param name="chaveAcesso"></param>
        /// <returns></returns>
        public RetornoPadrao GetRetornoConciliacaoByChaveNota(string chaveAcesso)
        {

            // Collects reconciliation data for one access key. Characters 20–21 give the document
            // model: 65 looks up the NFC-e authorization and 59 the SAT JSON, while a blank key or
            // any other model finds nothing locally. A non-blank key needs at least 22 characters
            // for that slice.
            var dtInicio = DateTime.Now;
            _logger.LogAsInformation("chaveAcesso=" + chaveAcesso, "GetRetornoConciliacaoByChaveNota");
            JsonTable json = null;
            RetornoAutorizacoes retornoAutorizacoes = null;

            if (!string.IsNullOrWhiteSpace(chaveAcesso))
            {
                //Se for nota, busca o retorno autorizacao
                if (chaveAcesso.Substring(20, 2).Equals("65"))
                {
                    retornoAutorizacoes = GetRetornoAutorizacoesByChaveNota(chaveAcesso);
                }
                //Se for SAT, busca o json
                else if (chaveAcesso.Substring(20, 2).Equals("59"))
                {
                    json = _jsonBLL.GetByChaveAcesso(chaveAcesso);
                }
            }

            List<RequisicaoIntegrador> listaRequisicoesIntegrador = null;
            // Only finished fiscal responses not yet sent to the central API qualify: Etapa 4,
            // Status 2 and SincronizadoMID 0.
            Func<RequisicaoIntegrador, bool> funcWhere = reqInt => reqInt.SincronizadoMID == 0 && reqInt.Status == 2 && reqInt.Etapa == 4;

            // The model codes exclude each other, so at most one of json and retornoAutorizacoes
            // is set, and the request list is taken from that one.
            if (json != null)
            {
                List<RequisicaoIntegrador> retorno = new();
                retorno.AddRange(RequisicaoIntegradorBLL.GetByJson(json.Id_json).Where(o => funcWhere(o)));
                listaRequisicoesIntegrador = retorno;
            }
            if (retornoAutorizacoes != null)
            {
                List<RequisicaoIntegrador> retorno = new();
                retorno.AddRange(RequisicaoIntegradorBLL.GetByNota(retornoAutorizacoes.id_nota).Where(o => funcWhere(o)));
                listaRequisicoesIntegrador = retorno;
            }

            if (listaRequisicoesIntegrador != null && listaRequisicoesIntegrador.Count > 0)
            {
                List<RetornoIntegrador> lista = new();
                foreach (var itemReqInt in listaRequisicoesIntegrador)
                {
                    bool continua = true;
                    var temp = itemReqInt;
                    // Retorno comes from the retorno tag of this Etapa 4 row's received XML; the
                    // loop below fills the other fields from its ancestors.
                    var reqInt = new RetornoIntegrador
                    {
                        Retorno = temp.XmlRecebido.GetConteudoTag("retorno"),
                    };

                    // Climbs the ID_parent links up to the root. A finished Etapa 2 ancestor
                    // supplies IdFila, a finished Etapa 1 ancestor supplies IdPagamento, and the
                    // root's own id becomes IdReferenciaClient. Example: chain 30 (Etapa 4) → 20
                    // (Etapa 2) → 10 (Etapa 1) gives IdFila from 20, IdPagamento from 10 and
                    // reference 10. An unparsable tag stores 0.
                    while (continua)
                    {
                        if (temp.ID_parent != null)
                        {
                            temp = RequisicaoIntegradorBLL.Get(temp.ID_parent.Value);
                            if (temp.Etapa == 2 && temp.Status == 2)
                            {
                                long.TryParse(temp.XmlRecebido.GetConteudoTag("IdFila"), out var IdFila);
                                reqInt.IdFila = IdFila;
                            }
                            else if (temp.Etapa == 1 && temp.Status == 2)
                            {
                                long.TryParse(temp.XmlRecebido.GetConteudoTag("IdPagamento"), out var IdPagamento);
                                reqInt.IdPagamento = IdPagamento;
                            }
                        }
                        else
                        {
                            reqInt.IdReferenciaClient = (long)temp.Id_requisicaoIntegrador;
                            continua = false;
                        }
                    }

                    lista.Add(reqInt);
                }
                retorno.RetornoIntegradorList = lista;
            }
            else
            {
                // With no local rows the query goes to the central API. RetornaDadosComunicacao
                // signals failure by returning non-null, which becomes an Nfce004 exception; on
                // success the API reply replaces retorno entirely.
                comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);
                if (retorno != null)
                {
                    throw new ApplicationException(new Erros().RetornaDescErro(CodigosErro.Nfce004));
                }

                retorno = JsonSerializerHelper.Deserialize<RetornoPadrao>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/MIDWebApi/GetRetornoConciliacaoByChaveNota?chaveAcesso=" + chaveAcesso, "", "application/json"));
            }

            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio), retorno, methodName: "GetRetornoConciliacaoByChaveNota");
            return retorno;
        }

        /// <summary>
        /// Entry point for a card sale: validates the entity, finds the emitter by CNPJ, stamps a
        /// new Identificador and the emitter's validator key, then sends the payment. Validation
        /// errors and an unknown CNPJ (Nfce003) return immediately. A blank validator key gives
        /// Nfce029 without sending anything.
        /// </summary>
        public RetornoPadrao IniciarVenda(EnviarPagamentoEntity enviarPagamentoEntity) {
            var dtInicio = DateTime.Now;
            _logger.LogAsInformation("enviarPagamentoEntity", enviarPagamentoEntity, methodName: nameof(IniciarVenda));

            // retorno is the inherited shared result. Validation writes into it first, and a
            // passing check leaves it null so a fresh RetornoPadrao replaces it below.
            retorno = VerificaDadosObrigatorios(enviarPagamentoEntity);

            if (retorno != null) {
                _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + erroValidacao, retorno, methodName: nameof(IniciarVenda));
                return retorno;
            }

            retorno = new RetornoPadrao();

            Emit emit = _emitBLL.GetEmitByCNPJ(enviarPagamentoEntity.Cnpj);
            if (emit == null) {
                return _erros.RetornaErro(CodigosErro.Nfce003, enviarPagamentoEntity.Cnpj);
            }

            enviarPagamentoEntity.Identificador = AbstractIntegradorFiscal.GetIdentificador();
            enviarPagamentoEntity.ChaveAcessoValidador = emit.ChaveAcessoValidador;

            if (string.IsNullOrWhiteSpace(enviarPagamentoEntity.ChaveAcessoValidador)) {
                retorno = _erros.RetornaErro(CodigosErro.Nfce029);
            }
            else {

                var resultadoIntegrador = EnviarPagamento(enviarPagamentoEntity);
                // A null send result becomes Nfce031 with a timestamp in ISO 8601 form with
                // offset, for example 2000-01-31T14:05:09-03:00.
                if (resultadoIntegrador == null) {

                    retorno = _erros.RetornaErro(CodigosErro.Nfce031, "");
                    retorno.dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                }
                else if (resultadoIntegrador.StatusPagamento.Equals("SalvoEmArmazenamentoLocal"))
                {
                   // When the payment was only stored locally, Nfce038 quotes its IdPagamento.
                   // Either way, the send result is attached to RetornoIntegradorList below, so
                   // the caller always gets the transaction ids.
                   retorno = _erros.RetornaErro(CodigosErro.Nfce038, resultadoIntegrador.IdPagamento.ToString());
                }

                retorno.RetornoIntegradorList = new List<RetornoIntegrador> { resultadoIntegrador };

            }

            // cStat is forced non-null, so callers see an empty string instead of null when no
            // error code was set.
            retorno.cStat ??= string.Empty;

            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio), retorno, methodName: nameof(IniciarVenda));

            return retorno;
        }

        /// <param name="configuracoes_pdv">Recebe a situação da utilização de RepostaFiscal</param>
        public void Resposta_Fiscal(ConfiguracoesPdv configuracoes_pdv) {

            // Overwrites only the UtilizaRepostaFiscal flag of the configuration record; every
            // other setting is written back as it was read.
            Configuracoes configuracoes = _configuracoesBLL.GetConfiguracoes();
            configuracoes.UtilizaRepostaFiscal = configuracoes_pdv.Utiliza;
            _configuracoesBLL.UpdateConfiguracoes(configuracoes);
        }

        /// <summary>
        /// Pushes finished fiscal responses to the central API one at a time. NFC-e requests whose
        /// note is not yet marked as authorized for the MID are held back. Rows with a zero send
        /// result, or with a SAT note still pending upload, are postponed one hour. The rest are
        /// posted with the ids gathered from their parent chain; a true reply marks them
        /// SincronizadoMID 1, and false postpones them.
        /// </summary>
        public void SincronizaConciliacoesIntegradorComCentral() {

            // dtInicio is the cutoff for this run: only rows received before it are picked up.
            // Later it is reset for each request, but only for the timing logs.
            var dtInicio = DateTime.Now;

            _logger.LogAsDebug("Início da execução de Conciliação com a Nuvem.", "SincronizaConciliacoesIntegradorComCentral");

            try {

                //Recupera notas e sats que foram enviadas e concluídas no integrador, podendo elas estar sincronizadas ou não com o MID
                List<RequisicaoIntegrador> requisicoes = RequisicaoIntegradorBLL.GetByStatus(2).Where(o => o.SincronizadoMID == 0 && o.Etapa == 4 && o.DataRecebimento < dtInicio).ToList();
                
                //Faz o tratamento para não errar caso tenha sido sincronizado de forma errada o XML: se isso acontecer, o sistema vai tratar como Autorizado a Usar pelo MID, mas anteriormente foi enviado, distorcendo a informação de sincronização
                requisicoes.Where(o=> o.Id_nota != null).ToList().ForEach(requisicaoNFCe => {

                    // A return inside this lambda ends only the current element; ForEach still
                    // visits the remaining NFC-e requests.
                    if (!_utilRetorno.Executar_Servicos(DateTime.Now))
                        return;

                    // Iteration runs over a separate ToList copy, so removing entries from
                    // requisicoes does not disturb it. A request whose note has no authorization
                    // row stays in the list.
                    RetornoAutorizacoes retornoAutorizacoes = RetornoAutorizacoesBLL.GetRetornoAutorizacoes().Where(o => o.id_nota == requisicaoNFCe.Id_nota).FirstOrDefault();
                    if (retornoAutorizacoes != null && retornoAutorizacoes.StatusSincronizacaoMID != 2)//2==AutorizadoUsoMID
                    {
                        requisicoes.Remove(requisicaoNFCe);                        
                    }
                        
                });

                if (requisicoes.Count > 0) {

                    //Recupera as notas pendentes para tentar realizar a sincronização correta, baseado na chave de acesso
                    var autorizacoesPendentes = _autorizacoesPendentesBLL.GetContingenciaOff((int)StatusContingencia.AutorizadoIntegrador).ToList();

                    // A missing last communication aborts the whole run through the outer catch
                    // before any request is posted.
                    if (_comunicacoesBLL.GetLastComunicacao() == null) {
                        throw new ApplicationException(new Erros().RetornaDescErro(CodigosErro.Nfce004));
                    }

                    comunicacao = new Comunicacao(_dadosAutorizacao, _db, _logger);
                    retorno = comunicacao.RetornaDadosComunicacao(ref _dadosAutorizacao);

                    foreach (var requisicao in requisicoes) {

                        if (!_utilRetorno.Executar_Servicos(DateTime.Now))
                            return;

                        dtInicio = DateTime.Now;
                        var conciliacaoIntegrador = new MidConcilicacaoIntegrador();

                        int.TryParse(requisicao.XmlRecebido.GetConteudoTag("retorno"), out int statusEnvio); //Verifica o retorno do módulo que respondeu ao ENVIO DA TRANSAÇÃO, mesmo sem retorno do validador fiscal

                        // Postponing works through the cutoff. A row updated at 10:00 gets
                        // DataRecebimento 11:00, so a run starting at 10:30 skips it and a run
                        // starting after 11:00 picks it up.
                        if (statusEnvio == 0) {

                            //Ao atualizar a data de recebimento, o método RetornoRespostaFiscal considera que vai realizar uma Nova Etapa, caso não seja possível enviar a transação no primeiro envio.
                            requisicao.DataRecebimento = DateTime.Now.AddHours(1);
                            RequisicaoIntegradorBLL.Update(requisicao);

                        }
                        else {

                            JsonTable json = null;
                            RetornoAutorizacoes retornoAutorizacoes = null;
                            string chaveAutorizacao = null;
                            if (requisicao.Id_json != null)
                            {
                                // For SAT, numeroNota is parsed as a number to drop leading zeros
                                // ("000123" becomes "123") before matching a pending
                                // authorization, which must also share the request's CNPJ and the
                                // JSON series.
                                json = _jsonBLL.Get(requisicao.Id_json.Value);

                                //Foco em garantir a sincronização das transações que não tiveram a informação correta da chave de acesso, tratando assim falhos anteriores.

                                var somenteNumero = long.Parse(json.numeroNota).ToString();
                                //Avalia primeiro se existe informação de nota pendente do json com a requisição atual
                                var autorizacaoPendente = autorizacoesPendentes.FirstOrDefault(f => f.Cnpj == requisicao.Cnpj && f.serie == json.serie && f.numeroNota == somenteNumero);

                                //Alerta
                                if (autorizacaoPendente != null && autorizacaoPendente.Lx_status != (int)StatusContingencia.Emitido && autorizacaoPendente.Lx_status != (int)StatusContingencia.AutorizadoValidadorFiscal)
                                {

                                    _logger.LogAsInformation("XML ainda não subiu para a Nuvem", autorizacaoPendente, methodName: "SincronizaConciliacoesIntegradorComCentral");

                                    //Volta para a próxima tentativa caso não tenha Json ou Xml
                                    requisicao.DataRecebimento = DateTime.Now.AddHours(1);
                                    RequisicaoIntegradorBLL.Update(requisicao);
                                    continue;
                                }
                            }
                            else
                            {
                                // For an NFC-e the access key comes from the zipped authorization
                                // JSON; without an authorization row, ChaveAcessoNota ends up
                                // null.
                                retornoAutorizacoes = RetornoAutorizacoesBLL.GetRetornoAutorizacoes().Where(o => o.id_nota == requisicao.Id_nota).FirstOrDefault();

                                if (retornoAutorizacoes != null)
                                {
                                    chaveAutorizacao = JsonSerializerHelper.Deserialize<RetornoPadrao>(retornoAutorizacoes.jsonretornoAutorizacao.DecodeToZIP()).chNFe;
                                }
                            }


                            //Verifica se tem retorno da validação fiscal, para buscar o Token de Ativação e poder estar autorizada a ser recuperada pelo MID
                            conciliacaoIntegrador.RetornoRespostaFiscal = statusEnvio;

                            // The SAT key is used when a JSON row exists; otherwise the NFC-e key
                            // is used, or null.
                            conciliacaoIntegrador.ChaveAcessoNota = json?.chave_Autorizacao ?? chaveAutorizacao;

                            bool continua = true;
                            var temp = requisicao;
                            // Same upward walk as in GetRetornoConciliacaoByChaveNota, but the
                            // tags are parsed as int and the root id goes into IdReferencia.
                            while (continua)
                            {
                                if (temp.ID_parent != null)
                                {
                                    temp = RequisicaoIntegradorBLL.Get(temp.ID_parent.Value);
                                    if (temp.Etapa == 2 && temp.Status == 2) {//Verifica o Idfila que respondeu 
                                        int.TryParse(temp.XmlRecebido.GetConteudoTag("IdFila"), out var fila);
                                        conciliacaoIntegrador.IdFila = fila;
                                    }
                                    else if (temp.Etapa == 1 && temp.Status == 2) {//Verifica o IdPagamento que foi validado pelo validador fiscal
                                        int.TryParse(temp.XmlRecebido.GetConteudoTag("IdPagamento"), out var idPagamento);
                                        conciliacaoIntegrador.IdPagamento = idPagamento;
                                    }
                                }
                                else
                                {
                                    conciliacaoIntegrador.IdReferencia = Convert.ToInt32(temp.Id_requisicaoIntegrador);
                                    continua = false;
                                }
                            }

                            _logger.LogAsInformation("midConcilicacaoIntegrador", conciliacaoIntegrador, methodName: "SincronizaConciliacoesIntegradorComCentral");
                            // Each request is posted on its own as a one-element list, and the API
                            // answers with a JSON boolean that decides the row's next state.
                            var midConcilicacaoIntegradorSerializado = JsonSerializerHelper.Serialize(new List<MidConcilicacaoIntegrador> { conciliacaoIntegrador });
                            bool enviado = JsonSerializerHelper.Deserialize<bool>(comunicacao.ExecutaHttp(TipoHttp.POST, "api/MIDWebApi/SincronizaRequisicoesIntegradorMFE", midConcilicacaoIntegradorSerializado, "application/json"));
                            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio) + enviado, "SincronizaConciliacoesIntegradorComCentral");

                            // The receipt time is stamped now. A false reply moves it one hour
                            // ahead so the row falls after the next run's cutoff, while a true
                            // reply also sets SincronizadoMID so later runs no longer select the
                            // row.
                            requisicao.DataRecebimento = DateTime.Now;

                            if (enviado) {
                                requisicao.SincronizadoMID = 1;
                            }
                            else {
                                requisicao.DataRecebimento = DateTime.Now.AddHours(1);
                            }

                            RequisicaoIntegradorBLL.Update(requisicao);

                        }
                    }
                }
            }
            catch (Exception erro) {
                _logger.LogAsError(erro, InfrastructureUtil.TempoRetornoProcessamento(dtInicio), "SincronizaConciliacoesIntegradorComCentral");
            }
        }

        /// <summary>
        /// Answers with an approval built locally from the clock and a random number, using the
        /// caller's IdReferenciaClient plus one (41 becomes 42). The result is attached to the
        /// shared retorno field, whose cStat is forced non-null.
        /// </summary>
        public RetornoPadrao ValidarPagamento(VerificarStatusValidadorEntity verificarStatusValidadorEntity){

            var dtInicio = DateTime.Now;
            _logger.LogAsInformation("verificarStatusValidadorEntity", verificarStatusValidadorEntity,methodName: "ValidarPagamento");

            //Utilizado para o método mockado
            var retornoIntegrador = new RetornoIntegrador
            {
                CodigoResposta = "AP",
                ValorReposta = (DateTime.Now.Ticks + new Random().Next(999999999)).ToString(),
                IdReferenciaClient = verificarStatusValidadorEntity.IdReferenciaClient + 1,
                IdPagamento = DateTime.Now.Ticks + new Random().Next(999999999)
            };
            retornoIntegrador.Mensagem = "Pagamento enviado com sucesso ao validador fiscal! O ID da transação para acompanhar o status e identificá-la no portal de ajustes é " + retornoIntegrador.IdPagamento;
            retornoIntegrador.StatusPagamento = "EnviadoAoValidador";

            retorno.RetornoIntegradorList = new List<RetornoIntegrador> { retornoIntegrador };

            retorno.cStat ??= string.Empty;

            _logger.LogAsInformation(InfrastructureUtil.TempoRetornoProcessamento(dtInicio), retorno, methodName: "ValidarPagamento");
            return retorno;

        }
        #endregion

        #region Construtor
        /// <summary>
        /// Only the payment-card, JSON and error services are kept here; the request and
        /// authorization services go to the base constructor. The pending-authorization and
        /// configuration BLLs are created over the inherited context after the base constructor has
        /// run.
        /// </summary>
        public VFPe(Configuracoes configuracoes,
            IRequisicaoIntegradorBll requisicaoIntegradorBLL,
            IDadosPagamentoCartaoBll dadosPagamentoCartaoBLL,
            IJsonBll jsonBLL,
            IErros erros,
            IRetornoAutorizacoesBll retornoAutorizacoesBLL,
            ClientCoreDBContext db,
            ILoggerAdapter loggerDelegate) : base(configuracoes, requisicaoIntegradorBLL, retornoAutorizacoesBLL, db, loggerDelegate) {

            this._dadosPagamentoCartaoBLL = dadosPagamentoCartaoBLL;
            this._jsonBLL = jsonBLL;
            this._erros = erros;

            this._autorizacoesPendentesBLL = new(this._db);

            this._configuracoesBLL = new ConfiguracoesBll(this._db);

            this._logger = loggerDelegate;
        }
        #endregion
    }
}
