/*
 * Repository record for a certificate: raw content bytes, a password string, a validity window,
 * identifiers and an inactive flag. Nothing here checks that InicioValidade comes before
 * FinalValidade or that Conteudo is set.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Repository
{
    [ExcludeFromCodeCoverage]
    public class BelvitiaCertificado
    {
        public byte[] Conteudo { get; set; }
        /// <summary>
        /// Held as a byte rather than a bool, and this code gives its values no meaning.
        /// </summary>
        public byte EmitidoPelaBeltaro { get; set; }
        public DateTime FinalValidade { get; set; }
        public Guid IdCertificado { get; set; }
        public int IdGpecon { get; set; }
        public int IdMatriz { get; set; }
        public bool Inativo { get; set; }
        public DateTime InicioValidade { get; set; }
        public string NumeroSerie { get; set; }
        public string Responsavel { get; set; }
        public string Senha { get; set; }
    }
}
