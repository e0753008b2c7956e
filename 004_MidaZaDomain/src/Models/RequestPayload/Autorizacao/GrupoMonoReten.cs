/*
 * Held by GrupoIBSCBSMono as gMonoReten; five nullable doubles, namely a quantity, then an AdRem
 * rate and a value for each tax, and nothing here multiplies them.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoMonoReten
    {
        public double? qBCMonoReten { get; set; }

        public double? AdRemIBSReten { get; set; }

        public double? vIBSMonoReten { get; set; }

        public double? AdRemCBSReten { get; set; }

        public double? vCBSMonoReten { get; set; }
        
    }
}
