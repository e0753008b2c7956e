/*
 * Holds TpEnteGov and tpOperGov as strings and a nullable PRedutor, so a missing PRedutor stays
 * null rather than 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoCompraGov
    {
        public string TpEnteGov { get; set; }

        public double? PRedutor { get; set; }

        public string tpOperGov { get; set; }
    }
}
