/*
 * Turns a CodigosErro into the client's standard error answer. A static table pairs each code with
 * its cStat string and a message template. RetornaCodErro and RetornaDescErro each read one half
 * of a pair. RetornaErro, the only IErros member, uses both halves to fill a RetornoPadrao with
 * the cStat, the message completed by the caller's text and the current local time. The table is
 * built once, shared by every instance and only read after initialisation.
 */
using System;
using System.Collections.Generic;
using MidaZa.Domain.Models;

namespace Client.Common.Models
{
    /// <summary>
    /// Catalogue of the client's own errors: the cStat and the message of each CodigosErro. Codes
    /// made by the client are MC plus the number; codes shared with the cloud keep theirs.
    /// </summary>
    public class Erros : IErros
    {
        /// <summary>
        /// Not in Catalogo, so RetornaErro never yields this text; callers read the constant
        /// directly.
        /// </summary>
        public const string MensagemConsultaM0020 =
            "Nota em processamento na SEFAZ. Consulte novamente em alguns instantes.";

        /// <summary>
        /// Codigo is the cStat and Descricao the message template. Index initialisers assign rather
        /// than add, so a repeated key would silently keep the last entry instead of throwing. A
        /// message with {0} takes the complement at that spot; one ending in ':' reads as a prefix
        /// that the complement follows.
        /// </summary>
        private static readonly Dictionary<CodigosErro, (string Codigo, string Descricao)> Catalogo = new()
        {
            [CodigosErro.ERRO_GENERICO] = ("MC001", "Erro ao processar a solicitação."),
            [CodigosErro.ERRO_GENERICO_3] = ("M0003", "Erro ao enviar a nota para a nuvem."),
            [CodigosErro.ERRO_GENERICO_4] = ("M0004", "URL de comunicação não cadastrada."),
            [CodigosErro.ERRO_CONEXAO] = ("MC005", "Falha de conexão com a nuvem."),
            [CodigosErro.ERRO_CONTINGENCIA_6] = ("MC006", "Nota em contingência não encontrada."),
            [CodigosErro.ERRO_GENERICO_7] = ("M0007", "Chave de acesso não encontrada no xml."),
            [CodigosErro.NetworkFailures] = ("MC009", "Falha de rede."),
            [CodigosErro.ConnectionTimeOut] = ("MC010", "Tempo de conexão esgotado."),
            [CodigosErro.UnavailableService] = ("MC011", "Serviço indisponível."),
            [CodigosErro.UnavailableServiceProcessing] = ("MC012", "Serviço indisponível: nota em processamento."),
            [CodigosErro.UnavailableServiceAccepting] = ("MC013", "Serviço indisponível: nota recebida para processamento."),
            [CodigosErro.NoBilling] = ("MC014", "Emitente sem faturamento ativo."),
            [CodigosErro.LocalError] = ("MC015", "Erro local do client."),
            [CodigosErro.ERRO_USUARIO_SENHA_INVALIDOS] = ("MC016", "Usuário ou senha inválidos."),
            [CodigosErro.ERRO_GENERICO_SEFAZ] = ("MC017", "Erro na comunicação com a SEFAZ."),
            [CodigosErro.ERRO_INESPERADO] = ("MC018", "Erro inesperado."),
            [CodigosErro.ERRO_DESCONHECIDO] = ("MC019", "Erro desconhecido."),
            [CodigosErro.NAOESPERADO] = ("MC021", "Retorno não esperado."),
            [CodigosErro.ERRO_XML_INVALIDO] = ("MC022", "Xml inválido."),
            [CodigosErro.ERRO_SCHEMA_CFE] = ("MC023", "Xml do CF-e fora do schema: "),
            [CodigosErro.ERRO_CHAVENFE_VAZIO] = ("MC024", "Chave da nota não informada."),
            [CodigosErro.NAO_WEBSERVICE_FOUND] = ("MC025", "Serviço não encontrado."),
            [CodigosErro.NAO_MAPEADO] = ("MC026", "Registro não mapeado."),
            [CodigosErro.NAO_ENCONTRADO_REGISTRO] = ("MC027", "Registro não encontrado."),
            [CodigosErro.DOCUMENTO_SEM_REGISTRO] = ("MC028", "Nenhum documento emitido para o emitente e série."),
            [CodigosErro.NOTA_PROCESSO_INCOMPLETO] = ("MC029", "Existem notas em processo incompleto."),
            [CodigosErro.EMIT_NAOHABILITADO_DATA_RETRO] = ("MC030", "Emitente não habilitado para emissão com data retroativa: {0}."),
            [CodigosErro.ERRO_DANFE_2704] = ("MC031", "Data de emissão fora do prazo permitido: {0}."),
            [CodigosErro.ERRO_CONTINGENCIA_34] = ("M0034", "Nota emitida em contingência."),
            [CodigosErro.ERRO_COMUNICACAO] = ("MC042", "Falha de comunicação com o SAT."),
            [CodigosErro.ERRO_47] = ("MC047", "Nota em processamento desde"),
            [CodigosErro.ERRO_GENERICO_73] = ("M0073", "Dados inválidos:"),
            [CodigosErro.NotFound] = ("MC099", "Não encontrado."),
            [CodigosErro.OPERACAO_SUCESSO] = ("MC100", "Operação realizada com sucesso."),
            [CodigosErro.DadosVenda] = ("MC101", "Dados da venda não informados."),
            [CodigosErro.EmitenteNaoVinculado] = ("MC102", "Emitente não vinculado ao client."),
            [CodigosErro.EmitenteNaoConfigurado] = ("MC103", "Emitente não configurado; os dados serão carregados da nuvem."),
            [CodigosErro.FalhaAutorizacao] = ("MC104", "Dados de autorização não encontrados."),
            [CodigosErro.MonitorFiscalNaoAutorizado] = ("MC105", "Monitor fiscal não autorizado."),
            [CodigosErro.ParametrosNaoDefinidos] = ("MC106", "Parâmetros do client não definidos."),
            [CodigosErro.UsuarioSenhaInvalidos] = ("MC107", "Usuário ou senha inválidos. Atualize as credenciais."),
            [CodigosErro.XmlNulo] = ("MC108", "Xml não informado ou inválido."),
            [CodigosErro.RemoteURLNull] = ("MC109", "URL de comunicação não encontrada."),
            [CodigosErro.InvalidArgument] = ("MC110", "Argumento inválido."),
            [CodigosErro.InvalidUseField] = ("MC111", "Uso inválido do campo {0}."),
            [CodigosErro.Error] = ("MC112", "Erro:"),
            [CodigosErro.ErroDesconhecido] = ("MC113", "Erro desconhecido no Integrador."),
            [CodigosErro.ErroSequenciaDeExecucao] = ("MC114", "Erro na sequência de execução."),
            [CodigosErro.MENSAGEM_INVALIDA_XML002] = ("MC115", "Mensagem inválida: xml mal formado."),
            [CodigosErro.C0005] = ("C0005", "Erro ao enviar a conciliação financeira:"),
            [CodigosErro.C0013] = ("C0013", "Campo {0} não informado."),
            [CodigosErro.C0046] = ("C0046", "Consulta por protocolo não disponível para SAT:"),
            [CodigosErro.C0047] = ("C0047", "Conciliação financeira já registrada."),
            [CodigosErro.C0061] = ("C0061", "Campo inválido:"),
            [CodigosErro.MIDAZA0004] = ("MIDAZA0004", "Dados de comunicação não encontrados."),
            [CodigosErro.MIDAZA0008] = ("MIDAZA0008", "Dados de autenticação não encontrados."),
            [CodigosErro.Nfce003] = ("NFCE003", "Falha ao enviar a solicitação ao Integrador."),
            [CodigosErro.Nfce004] = ("NFCE004", "Integrador não respondeu no tempo limite."),
            [CodigosErro.Nfce028] = ("NFCE028", "Dados do pagamento não informados."),
            [CodigosErro.Nfce029] = ("NFCE029", "Pagamento não encontrado."),
            [CodigosErro.Nfce031] = ("NFCE031", "Integrador não retornou o pagamento."),
            [CodigosErro.Nfce037] = ("NFCE037", "Dados obrigatórios não informados:"),
            [CodigosErro.Nfce038] = ("NFCE038", "Validador fiscal não retornou o status.")
        };

        /// <summary>
        /// A value absent from Catalogo throws KeyNotFoundException here, and so does RetornaErro,
        /// which calls both lookups.
        /// </summary>
        public string RetornaCodErro(CodigosErro codigo) => Catalogo[codigo].Codigo;

        /// <summary>
        /// Returns the raw template, with any {0} placeholder still in it, not a formatted message.
        /// </summary>
        public string RetornaDescErro(CodigosErro codigo) => Catalogo[codigo].Descricao;

        /// <summary>
        /// The complement fills the {0} of the message, or else follows it after a space.
        /// </summary>
        public RetornoPadrao RetornaErro(CodigosErro codigo, params string[] complemento)
        {
            // Read first, so an unknown code fails before any text is built.
            var descricao = RetornaDescErro(codigo);
            // A null array becomes empty, null elements join as empty strings, and the parts are
            // joined by single spaces and then trimmed; e.g. {"campo", "cNF"} gives "campo cNF",
            // and no complement gives "".
            var texto = string.Join(" ", complemento ?? Array.Empty<string>()).Trim();

            // Worked cases: InvalidUseField with "cNF" formats to "Uso inválido do campo cNF.";
            // Error with "timeout" appends to "Erro: timeout"; Error with no complement trims to
            // "Erro:". Every placeholder template in Catalogo holds only {0}, so string.Format
            // gets exactly one argument, and braces inside the complement are not parsed because
            // the complement is an argument. dhRetorno is the local time with its UTC offset, e.g.
            // ending in -03:00.
            return new RetornoPadrao
            {
                cStat = RetornaCodErro(codigo),
                xMotivo = descricao.Contains("{0}")
                    ? string.Format(descricao, texto)
                    : (descricao + " " + texto).Trim(),
                dhRetorno = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")
            };
        }
    }
}
