/*
 * Combines four optional sub-groups with two nullable item totals and is held by ImpostoIbsCbs as
 * GIBSCBSMono; any sub-group may be null, and the totals are not derived from the sub-groups here.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoIBSCBSMono
    {
        public GrupoMonoPadrao gMonoPadrao { get; set; }

        public GrupoMonoReten gMonoReten { get; set; }

        public GrupoMonoRet gMonoRet { get; set; }

        public GrupoMonoDif gMonoDif { get; set; }

        public double? vTotIBSMonoItem { get; set; }

        public double? vTotCBSMonoItem { get; set; }
    }
}
