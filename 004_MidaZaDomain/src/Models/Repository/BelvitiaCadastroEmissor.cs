/*
 * Plain data record that holds a CNPJ string next to three integer identifiers, with no behavior
 * or validation.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Repository
{
    [ExcludeFromCodeCoverage]
    public class BelvitiaCadastroEmissor
    {
        public string Cnpj { get; set; }
        public int IdCadastro { get; set; }
        public int IdGpecon { get; set; }
        public int IdMatriz { get; set; }
    }
}
