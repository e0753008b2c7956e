/*
 * Carries the input for a CSC request: the company's Cnpj, state registration and state, the
 * environment, credential fields, and a retry count.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public sealed class SefazInCscPayload
    {
        public string Certificado { get; set; }

        public string Chave { get; set; }

        public string Cnpj { get; set; }

        public SefazCscEnviroment Enviroment { get; set; }

        public string InscricaoEstadual { get; set; }

        /// <summary>
        /// An int with no bound in this class. Any limit on retries is applied by the code that
        /// reads it.
        /// </summary>
        public int Retries { get; set; }

        public string Senha { get; set; }

        public UfCode State { get; set; }

        public string Vetor { get; set; }
    }
}
