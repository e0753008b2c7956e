namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Cancellation event kinds whose values come from TipoEvento: 110111 and 110112.
    /// </summary>
    public enum TpEventoCancelamento : int
    {
        Normal = (int)TipoEvento.Cancelamento,
        CancelamentoSubstituicao = (int)TipoEvento.CancelamentoSubstituicao
    }

}
