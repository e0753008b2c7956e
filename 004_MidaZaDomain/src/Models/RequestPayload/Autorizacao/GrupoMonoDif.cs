/*
 * Four nullable doubles held by GrupoIBSCBSMono as gMonoDif; each stays null when not supplied.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoMonoDif
    {
        public double? pDifIBS { get; set; }

        public double? vIBSMonoDif { get; set; }

        public double? PDifCBS { get; set; }

        public double? vCBSMonoDif { get; set; }
    }
}
