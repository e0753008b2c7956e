/*
 * Three non-nullable doubles that read 0 when unset, held by GrupoIBSTot as GIBSMun.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoIBSMunTot
    {
        public double vDif { get; set; }

        public double vDevTrib { get; set; }

        public double vIBSMun { get; set; }
    }
}
