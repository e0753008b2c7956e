/*
 * Reference group payload: single-string references plus three lists of reference records. The
 * constructor starts each list empty, so they can be enumerated without a null check until a
 * setter or JSON with an explicit null replaces them.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class NFrefPayload
    {
        public NFrefPayload()
        {
            RefECFList = new List<RefEcfPayload>();
            RefNFList = new List<RefNfPayload>();
            RefNFPList = new List<RefNfPPayload>();
        }
        public string RefCTe { get; set; }
        public IEnumerable<RefEcfPayload> RefECFList { get; set; }
        public string RefNFe { get; set; }
        public string RefNfeSig { get; set; }
        public IEnumerable<RefNfPayload> RefNFList { get; set; }
        public IEnumerable<RefNfPPayload> RefNFPList { get; set; }
    }
}
