using System;

namespace Client.BLL.Infrastructure
{
    /// <summary>
    /// Elapsed times written to the log after each operation.
    /// </summary>
    public static class InfrastructureUtil
    {
        public static string Tempo_Processamento(DateTime inicio) => (DateTime.Now - inicio).Duration().ToString();

        /// <summary>
        /// "Tempo Processamento=..." with the login and send times of the cloud call when given.
        /// </summary>
        public static string TempoRetornoProcessamento(DateTime inicio, string tempoAutenticacao = null, string tempoAutorizacao = null)
        {
            var texto = "Tempo Processamento=" + Tempo_Processamento(inicio);
            if (!string.IsNullOrWhiteSpace(tempoAutenticacao))
            {
                texto += " Tempo Autenticação=" + tempoAutenticacao;
            }

            if (!string.IsNullOrWhiteSpace(tempoAutorizacao))
            {
                texto += " Tempo Autorização=" + tempoAutorizacao;
            }

            return texto + " ";
        }
    }
}
