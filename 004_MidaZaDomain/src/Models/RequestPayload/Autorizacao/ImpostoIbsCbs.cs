using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    /// <summary>
    /// Item IBS/CBS tax: CST and class code with the regular, single-phase, credit transfer and
    /// presumed credit groups.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ImpostoIbsCbs
    {
        public string Cst { get; set; }

        public string cClassTrib { get; set; }

        public GrupoIbsCbs GIBSCBS { get; set; }

        public GrupoIBSCBSMono GIBSCBSMono { get; set; }

        public GrupoTransferenciaCredito gTransfCred { get; set; }

        public GrupoCreditoPresumidoIBSZFM gCredPresIBSZFM { get; set; }
    }
}
