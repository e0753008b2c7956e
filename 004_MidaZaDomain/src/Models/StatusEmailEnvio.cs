namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Email send states 1 to 5; the first four match StatusNotaLoteMov in name and value.
    /// </summary>
    public enum StatusEmailEnvio : int
    {
        AwaitingSend = 1,
        TrySend = 2,
        ConfirmedSend = 3,
        ErrorSend = 4,
        CanceledSend = 5
    }
}
