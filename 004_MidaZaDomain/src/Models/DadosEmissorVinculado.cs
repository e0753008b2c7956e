/*
 * Settable data holder for a CNPJ, its NomeFantasia and an integer TipoFilial code.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class DadosEmissorVinculado
    {
        public string Cnpj { get; set; }

        public string NomeFantasia { get; set; }

        public int TipoFilial { get; set; }
    }
}
