/*
 * Totals node holding the GIBSUF and GIBSMun sub-totals plus three doubles; vIBS is set on its own
 * and is not computed from the two sub-groups.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoIBSTot
    {
        public GrupoIBSUFTot GIBSUF { get; set; }

        public GrupoIBSMunTot GIBSMun { get; set; }

        public double vIBS { get; set; }

        public double vCredPres { get; set; }

        public double vCredPresCondSus { get; set; }
    }
}
