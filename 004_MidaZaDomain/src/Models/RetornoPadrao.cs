/*
 * Standard response model: a flat set of settable status, timing, document, SAT, integrator and
 * cache fields, any subset of which may be filled. Static factories build the frequent outcomes,
 * and each one sets only cStat and xMotivo, plus DataAlteracao for the not-found case. The class
 * implements IOutputCacheContent.
 */
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MidaZa.Domain.Models
{
    public class RetornoPadrao : IOutputCacheContent
    {
        public string TimeProcessing { get; set; }

        public string TimeCommunication { get; set; }

        public string TimeDanfe { get; set; }

        public string TimeXml { get; set; }

        public string Arquivo_Danfe { get; set; }

        public string Arquivo_XML { get; set; }

        public bool BdCorrompido { get; set; }

        public bool? Cache { get; set; }

        public string CCCC { get; set; }

        public bool? Central_Contingencia { get; set; }

        public string chNFe { get; set; }

        public string Cod { get; set; }

        public string CodStatus { get; set; }

        public string cStat { get; set; }

        public string CustomTimeToLiveIdentifier { get; set; }

        public DadosNFCe dadosNfceCalculado { get; set; }

        public byte[] Danfe { get; set; }

        public DateTime? DataAlteracao { get; set; }

        public bool DesvioConsumoIndevido { get; set; }

        public string dhRetorno { get; set; }

        public IEnumerable<Excesso> ExcessoList { get; set; }

        public bool? ExisteAgendamentoCancelamento { get; set; }

        public string IndicaPDVAutorizacao { get; set; }

        public string IndicaPDVCancInut { get; set; }

        public string IndicaPDVConsulta { get; set; }

        public bool IsCacheable { get; set; }

        public MensagemInteresseSefaz MensagemInteresse { get; set; }

        public string MensagemSEFAZ { get; set; }

        public string nCFe { get; set; }

        public string nProt { get; set; }

        public string nSerieSAT { get; set; }

        public string NumeroSessao { get; set; }

        public IEnumerable<RetornoIntegrador> RetornoIntegradorList { get; set; }

        public string tpEvento { get; set; }

        public string UltimoDocumento { get; set; }

        public bool Usuario_Senha_Invalido { get; set; }

        public string ValorTotalCFe { get; set; }

        public string XmlCompactado { get; set; }

        public string XmlEventoCompactado { get; set; }

        public string xMotivo { get; set; }

        public string xUrlDanfe { get; set; }

        public string xURLDanfeAutorizacao { get; set; }

        /// <summary>
        /// Builds the generic 999 failure; a null exception gives only the base message, with no
        /// error list.
        /// </summary>
        public static RetornoPadrao AsMotivo999(Exception exception)
        {
            var exceptionMessages = new List<string>();
            if (exception != null)
            {
                // Walks the InnerException chain from the outermost exception inward, so an
                // exception A wrapping B appends " - Errors: " followed by A's message, a comma
                // and B's message.
                for (Exception innerException = exception; innerException != null; innerException = innerException.InnerException)
                {
                    exceptionMessages.Add(innerException.Message);
                }
            }

            var message = exceptionMessages.Any() ? $" - Errors: {string.Join(",", exceptionMessages)}" : string.Empty;
            var response = new RetornoPadrao() { cStat = "999", xMotivo = "Ocorreu um erro inesperado." + message };

            return response;
        }

        public static RetornoPadrao AsMotivoM0020()
        {
            return new RetornoPadrao() { cStat = "M0020", xMotivo = "O processo de autorização não conseguiu obter retorno. Faça uma consulta da nota para decidir a ação a ser tomada." };
        }

        /// <summary>
        /// Fixed texts for the two cancellation-scheduling factories below; M0073_message ends with
        /// a space that separates it from any appended text.
        /// </summary>
        private const string M0072_message = "Agendamento de cancelamento realizado com sucesso";
        private const string M0073_message = "Não utiliza Agendamento de Cancelamento no EVO ";

        /// <summary>
        /// A null or empty argument selects the default text; any other text is trimmed and
        /// replaces it, so "  done " becomes "done", and whitespace-only input ends up as an empty
        /// xMotivo.
        /// </summary>
        public static RetornoPadrao AsMotivoM0072(string xMotivo = "")
            => new RetornoPadrao() { cStat = "M0072", xMotivo = string.IsNullOrEmpty(xMotivo) ? M0072_message : xMotivo.Trim() };

        /// <summary>
        /// Unlike M0072, the argument is appended to the fixed text rather than replacing it. The
        /// whole result is trimmed, so the default call drops the fixed text's trailing space.
        /// </summary>
        public static RetornoPadrao AsMotivoM0073(string xMotivo = "")
            => new RetornoPadrao() { cStat = "M0073", xMotivo = $"{M0073_message}{xMotivo}".Trim() };

        /// <summary>
        /// Returns the supplied change date together with the not-found status; a null date is
        /// passed through as is.
        /// </summary>
        public static RetornoPadrao AsMotivoNotaNotFound(DateTime? dataAlteracao)
        {
            return new RetornoPadrao() { cStat = "M0018", xMotivo = "Nota não encontrada.", DataAlteracao = dataAlteracao };
        }
    }
}
