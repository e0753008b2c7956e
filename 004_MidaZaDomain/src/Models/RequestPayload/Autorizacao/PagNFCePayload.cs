/*
 * Payment entry: TPag and VPag are non-nullable and default to 0, while IndPag and VTroco may be
 * null. CardNFCeList has no default and starts null, so callers must check it before enumerating.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class PagNFCePayload
    {
        public string CAdmC { get; set; }
        public IEnumerable<CardNFCe> CardNFCeList { get; set; }
        public string CNPJPag { get; set; }
        public string DPag { get; set; }
        public int? IndPag { get; set; }
        public byte TPag { get; set; }
        public string UFPag { get; set; }
        public double VPag { get; set; }
        public double? VTroco { get; set; }
        public string XPag { get; set; }
    }
}
