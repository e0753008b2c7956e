/*
 * Item data holder that mixes plain and nullable doubles. vBC, pICMS, vICMS, vBCST, pICMSST,
 * vICMSST and pBCOp are non-nullable and read 0 when unset. pFCPST, pMVAST, pRedBC, pRedBCST,
 * vBCFCPST and vFCPST are nullable, so an absent value stays visible. modBC, modBCST and orig are
 * bytes limited to 0 through 255.
 */
using System.Diagnostics.CodeAnalysis;
namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ItemIcmsPart
    {
        public string CST { get; set; }

        public byte modBC { get; set; }

        public byte modBCST { get; set; }

        public byte orig { get; set; }

        public double pBCOp { get; set; }

        public double? pFCPST { get; set; }

        public double pICMS { get; set; }

        public double pICMSST { get; set; }

        public double? pMVAST { get; set; }

        public double? pRedBC { get; set; }

        public double? pRedBCST { get; set; }

        public string UFST { get; set; }

        public double vBC { get; set; }

        public double? vBCFCPST { get; set; }

        public double vBCST { get; set; }

        public double? vFCPST { get; set; }

        public double vICMS { get; set; }

        public double vICMSST { get; set; }
    }
}
