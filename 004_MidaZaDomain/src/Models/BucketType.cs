/*
 * Storage bucket kinds numbered 1 to 4; the second group only adds alternate names for the same
 * values.
 */
namespace MidaZa.Domain.Models
{
    public enum BucketType : int
    {
        StatusFinal = 1,
        Rejeicao = 2,
        EventoCancelamento = 3,
        Evento = 4,

        Distribuicao = StatusFinal,
        Rejection = Rejeicao,
        Cancellation = EventoCancelamento,
        Event = Evento
    }
}
