namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Batch processing states numbered 1 to 7, from awaiting processing through the cancelled and
    /// thread-selected states.
    /// </summary>
    public enum StatusNotaLote : int
    {
        AwaitingProcessing = 1,
        InProcessing = 2,
        ProcessFinished = 3,
        ErrorInProcess = 4,
        CancelledLot = 5,
        SystemCancelledLot = 6,
        SelectedByThread = 7
    }
}
