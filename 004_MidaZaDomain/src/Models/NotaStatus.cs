namespace MidaZa.Domain.Models
{
    /// <summary>
    /// State of a lot and of its movement in data consolidation; Encerrada has the value that
    /// StatusNotaLote.ProcessFinished and StatusNotaLoteMov.ConfirmedSend have.
    /// </summary>
    public enum NotaStatus : int
    {
        Encerrada = 3
    }
}
