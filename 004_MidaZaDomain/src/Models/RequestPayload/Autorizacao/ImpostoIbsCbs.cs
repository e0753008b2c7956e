/*
 * Per-item holder combining the Cst and cClassTrib codes with optional groups: GIBSCBS,
 * GIBSCBSMono, gTransfCred and gCredPresIBSZFM, plus IndDoacao and three further groups. Every
 * member is either a reference or nullable, so absent groups stay null. ImpostoIbsCbsFormula
 * extends it with calculation fields.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ImpostoIbsCbs
    {
        public string Cst { get; set; }

        public string cClassTrib { get; set; }

        public GrupoIbsCbs GIBSCBS { get; set; }

        public GrupoIBSCBSMono GIBSCBSMono { get; set; }

        public GrupoTransferenciaCredito gTransfCred { get; set; }

        public GrupoCreditoPresumidoIBSZFM gCredPresIBSZFM { get; set; }

        /// <summary>
        /// Groups of the NT 2025.002 v1.30 layout; the v1.20 calculation clears them.
        /// </summary>
        public byte? IndDoacao { get; set; }

        public GrupoAjusteCompetencia gAjusteCompet { get; set; }

        public GrupoEstornoCredito gEstornoCred { get; set; }

        public GrupoCreditoPresumidoOperacao gCredPresOper { get; set; }
    }
}
