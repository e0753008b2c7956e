/*
 * Adds a CalculaIBSCBS flag, false by default, and a CodFormulaIBSCBS code on top of every
 * ImpostoIbsCbs member.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ImpostoIbsCbsFormula : ImpostoIbsCbs
    {
        public bool CalculaIBSCBS { get; set; }

        public string CodFormulaIBSCBS { get; set; }
    }
}
