/*
 * Three string properties with no logic or validation, excluded from code coverage by its
 * attribute.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class Exporta
    {
        public string UFSaidaPais { get; set; }

        public string xLocDespacho { get; set; }

        public string xLocExporta { get; set; }
    }
}
