/*
 * Held by GrupoIbsCbs as gTribCompraGov: three non-nullable rate and value pairs, one each for
 * IBSUF, IBSMun and CBS, that read 0 when unset.
 */
using System.Diagnostics.CodeAnalysis;
namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoTributacaoCompraGov
    {
        public double pAliqIBSUF { get; set; }

        public double vTribIBSUF { get; set; }

        public double pAliqIBSMun { get; set; }

        public double vTribIBSMun { get; set; }

        public double pAliqCBS { get; set; }

        public double vTribCBS { get; set; }
    }
}
