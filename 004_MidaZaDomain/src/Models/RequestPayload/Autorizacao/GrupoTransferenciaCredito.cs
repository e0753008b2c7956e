/*
 * Two non-nullable doubles held by ImpostoIbsCbs as gTransfCred; unset values read as 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoTransferenciaCredito
    {
        public double vIBS { get; set; }

        public double vCBS { get; set; }
    }
}
