namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Fiscal event types whose values are six-digit event codes, with None as 0. The values aren't
    /// sorted: EPEC, 110140, comes after the 210xxx codes.
    /// </summary>
    public enum TipoEvento : int
    {
        None = 0,
        CartaDeCorrecao = 110110,
        /// <summary>
        /// TpEventoCancelamento casts this value and the next one, so changing them changes that
        /// enum too.
        /// </summary>
        Cancelamento = 110111,
        CancelamentoSubstituicao = 110112,
        AtorInteressado = 110150,
        EventoConciliacaoFinanceira = 110750,
        EventoCancelamentoConciliacaoFinanceira = 110751,
        ConfirmacaoDaOperacao = 210200,
        CienciaDaOperacao = 210210,
        DesconhecimentoDaOperacao = 210220,
        OperacaoNaoRealizada = 210240,
        EPEC = 110140,
        EventoPedidoProrrogacaoPrimeiroPrazo = 111500,
        EventoPedidoProrrogacaoSegundoPrazo = 111501,
        EventoCancelamentoPedidoProrrogacaoPrimeiroPrazo = 111502,
        EventoCancelamentoPedidoProrrogacaoSegundoPrazo = 111503,
        /// <summary>
        /// The CTe delivery proof codes start with 610, apart from the NF-e ones at 110130 and
        /// 110131.
        /// </summary>
        EventoComprovanteEntregaCTe = 610130,
        EventoComprovanteCancelamentoCTe = 610131,
        EventoComprovanteEntregaNFe = 110130,
        EventoCancelamentoComprovanteEntregaNFe = 110131
    }

}
