/*
 * Sub-total node held by GrupoIBSTot as GIBSUF; its three doubles read 0 when unset.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoIBSUFTot
    {
        public double vDif { get; set; }

        public double vDevTrib { get; set; }

        public double vIBSUF { get; set; }
    }
}
