/*
 * Mostly nullable doubles; only vBCSTRet and vICMSSTRet are non-nullable and read 0 when unset,
 * and orig is a byte. CST is a string, so its text, including any leading zeros, is kept exactly
 * as given, and no values are computed here.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ItemIcmsSt
    {
        public string CST { get; set; }

        public byte orig { get; set; }

        public double? pFCPSTRet { get; set; }

        public double? pICMSEfet { get; set; }

        public double? pRedBCEfet { get; set; }

        public double? pST { get; set; }

        public double? vBCEfet { get; set; }

        public double? vBCFCPSTRet { get; set; }

        public double? vBCSTDest { get; set; }

        public double vBCSTRet { get; set; }

        public double? vFCPSTRet { get; set; }

        public double? vICMSEfet { get; set; }

        public double? vICMSSTDest { get; set; }

        public double vICMSSTRet { get; set; }

        public double? vICMSSubstituto { get; set; }
    }
}
