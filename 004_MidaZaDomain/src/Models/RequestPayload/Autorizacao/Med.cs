/*
 * Medicine data holder with three optional values. Its vPMC is nullable, unlike the plain double
 * in ItemNFCe.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class Med
    {
        public string cProdANVISA { get; set; }
        public double? vPMC { get; set; }
        public string xMotivoIsencao { get; set; }
    }
}
