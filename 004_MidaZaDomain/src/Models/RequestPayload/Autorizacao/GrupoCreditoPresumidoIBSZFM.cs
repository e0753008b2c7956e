/*
 * A string type code plus a nullable value, held by ImpostoIbsCbs as gCredPresIBSZFM.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoCreditoPresumidoIBSZFM
    {
        public string tpCredPresIBSZFM { get; set; }

        public double? vCredPresIBSZFM { get; set; }
    }
}
