namespace Client.Common.Models
{
    /// <summary>
    /// Configuracoes.utilizaSAT: the sale goes out as NFC-e or through the SAT.
    /// </summary>
    public enum TipoSolicitacaoVenda
    {
        Produto = 0,
        SAT = 1,
        Sat = 1
    }
}
