namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Payment methods valued as codes with gaps: 1 to 5, 10 to 22, then 90 and 99. Values 6 to 9
    /// and 23 to 89 have no name.
    /// </summary>
    public enum TipoPagamento
    {
        Dinheiro = 1,
        Cheque = 2,
        CartaoCredito = 3,
        CartaoDebito = 4,
        CartaoLoja = 5,
        ValeAlimentacao = 10,
        ValeRefeicao = 11,
        ValePresente = 12,
        ValeCombustivel = 13,
        DuplicataMercantil = 14,
        BoletoBancario = 15,
        DepositoBancario = 16,
        PixDinamico = 17,
        TransferenciaBancaria = 18,
        Cashback = 19,
        PixEstatico = 20,
        CreditoLoja = 21,
        PagamentoEletronicoNaoInformado = 22,
        SemPagamento = 90,
        Outros = 99
    }
}
