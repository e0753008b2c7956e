/*
 * GrupoIbsCbs uses this type twice, as GIBSCredPres and GCBSCredPres; pCredPres is non-nullable
 * while both value fields are nullable.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoCredPres
    {
        public string cCredPres { get; set; }

        public double pCredPres { get; set; }

        public double? vCredPres { get; set; }

        public double? vCredPresCondSus { get; set; }
    }
}
