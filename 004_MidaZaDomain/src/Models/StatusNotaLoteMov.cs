namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Send states for a batch movement, 1 to 4; zero has no name.
    /// </summary>
    public enum StatusNotaLoteMov : int
    {
        AwaitingSend = 1,
        TrySend = 2,
        ConfirmedSend = 3,
        ErrorSend = 4
    }
}
