namespace Client.BLL.Classes.IntegradorFiscal
{
    /// <summary>
    /// Payment reconciliation sent to the cloud (api/MIDWebApi/SincronizaRequisicoesIntegradorMFE).
    /// </summary>
    public class MidConcilicacaoIntegrador
    {
        public string ChaveAcessoNota { get; set; }

        public long IdFila { get; set; }

        public long IdPagamento { get; set; }

        public int IdReferencia { get; set; }

        public int RetornoRespostaFiscal { get; set; }
    }
}
