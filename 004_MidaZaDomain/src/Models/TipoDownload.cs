namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Download kinds 1 to 4; the fourth covers normal and recurrent together for request
    /// validation.
    /// </summary>
    public enum TipoDownload : int
    {
        Normal = 1,
        Recorrente = 2,
        RecorrentePorOperacao = 3,
        NormalAndRecorrenteForRequestValidation = 4
    }
}
