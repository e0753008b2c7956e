/*
 * Single non-nullable vDevTrib value, held by GrupoIbsCbsItem as GDevTrib.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoInformacoesDevolucaoTributos
    {
        public double vDevTrib { get; set; }
    }
}
