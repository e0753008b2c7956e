using System.Collections.Generic;

namespace Client.Common.External.Model
{
    /// <summary>
    /// Financial reconciliation event (e-Conf) of a note: its payments and, for a cancellation, the protocol of the reconciliation.
    /// </summary>
    public class DadosConciliacaoFinanceira
    {
        public string ChNFe { get; set; }

        public List<DadosPagamentoConciliacaoFinanceira> DetPagList { get; set; }

        public string Protocolo { get; set; }

        public string ProtocoloConciliacao { get; set; }
    }
}
