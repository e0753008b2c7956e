/*
 * Totals holder with five non-nullable doubles, so unset fields read as 0 rather than null;
 * IBSCBSTot holds it as GCBS.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoCBSTot
    {
        public double vCredPres { get; set; }

        public double vCredPresCondSus { get; set; }

        public double vDif { get; set; }

        public double vDevTrib { get; set; }

        public double vCBS { get; set; }
    }
}
