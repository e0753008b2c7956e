/*
 * Three string identifiers and a nullable qExport, so a missing quantity stays null rather than 0;
 * no logic.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class detExport
    {
        public string chNFe { get; set; }

        public string nDraw { get; set; }

        public string nRE { get; set; }

        public double? qExport { get; set; }
    }
}
