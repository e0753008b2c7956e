/*
 * Extends ImpostoSeletivo with a CalculaIS flag, false by default, and a CodFormulaIS string.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ImpostoSeletivoFormula: ImpostoSeletivo
    {
        public bool CalculaIS { get; set; }

        public string CodFormulaIS { get; set; }
    }
}
