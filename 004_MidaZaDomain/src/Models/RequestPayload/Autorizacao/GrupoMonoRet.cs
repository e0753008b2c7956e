/*
 * Held by GrupoIBSCBSMono as gMonoRet; five nullable doubles with the same shape as GrupoMonoReten
 * but Ret-suffixed names.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoMonoRet
    {
        public double? QBCMonoRet { get; set; }

        public double? AdRemIBSRet { get; set; }

        public double? vIBSMonoRet { get; set; }

        public double? AdRemCBSRet { get; set; }

        public double? vCBSMonoRet { get; set; }
    }
}
