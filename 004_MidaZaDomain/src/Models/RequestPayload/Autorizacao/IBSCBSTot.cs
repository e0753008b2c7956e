/*
 * Top totals node: a vBCIBSCBS base plus the GIBS, GCBS, GMono and GEstornoCred groups, any of
 * which is null until it is set.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class IBSCBSTot
    {
        public double vBCIBSCBS { get; set; }

        public GrupoIBSTot GIBS { get; set; }

        public GrupoCBSTot GCBS { get; set; }

        public GrupoMonoTot GMono { get; set; }

        public GrupoEstornoCredito GEstornoCred { get; set; }
    }
}
