/*
 * Held by GrupoIBSCBSMono as gMonoPadrao: a quantity base, two AdRem rates and two values, all
 * nullable, with no calculation linking them.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoMonoPadrao
    {
        public double? qBCMono { get; set; }

        public double? AdRemIBS { get; set; }

        public double? AdRemCBS { get; set; }

        public double? vIBSMono { get; set; }

        public double? vCBSMono { get; set; }
    }
}
