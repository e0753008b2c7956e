/*
 * Totals node held by IBSCBSTot as GMono; vIBSMono and vCBSMono are non-nullable and read 0 when
 * unset, while the Reten and Ret totals are nullable.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoMonoTot
    {
        public double vIBSMono { get; set; }

        public double vCBSMono { get; set; }

        public double? vIBSMonoReten { get; set; }

        public double? vCBSMonoReten { get; set; }

        public double? vIBSMonoRet { get; set; }

        public double? vCBSMonoRet { get; set; }
    }
}
