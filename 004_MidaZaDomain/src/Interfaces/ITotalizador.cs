/*
 * Read-only totals as doubles, nine of them nullable: the three qBCMono values, the three
 * vICMSMono values, vFrete, vSeg and VNFTot, so these may be null rather than zero. The nested
 * IBSCBSTot and ISTot objects and the item collection sit beside the flat values.
 */
using System.Collections.Generic;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace MidaZa.Domain.Interfaces
{
    public interface ITotalizador
    {
        IBSCBSTot IBSCBSTot { get; }

        ISTot ISTot { get; }

        /// <summary>
        /// ICollection allows adding and removing items through this getter, not only reading them.
        /// </summary>
        ICollection<IItemNFCe> ItemNFCeList { get; }

        double? qBCMono { get; }

        double? qBCMonoRet { get; }

        double? qBCMonoReten { get; }

        double vBC { get; }

        double vBC_COF { get; }

        double vBC_PIS { get; }

        double vBCST { get; }

        double vCOFINS { get; }

        double vDesc { get; }

        double vFCP { get; }

        double vFCPST { get; }

        double vFCPSTRet { get; }

        double vFCPUFDest { get; }

        double? vFrete { get; }

        double vICMS { get; }

        double vICMSDeson { get; }

        double? vICMSMono { get; }

        double? vICMSMonoRet { get; }

        double? vICMSMonoReten { get; }

        double vICMSUFDest { get; }

        double vIPI { get; }

        double vItem { get; }

        double vNF { get; }

        /// <summary>
        /// VNFTot differs from vNF only by letter case and nullability, so the two are easily
        /// confused.
        /// </summary>
        double? VNFTot { get; }

        double vOutro { get; }

        double vPIS { get; }

        double vProd { get; }

        double? vSeg { get; }

        double vST { get; }

        double vTotTrib { get; }
    }
}
