namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Error kinds for SEFAZ failures; None is 0 and so the default.
    /// </summary>
    public enum SefazOutError : int
    {
        None = 0,
        AutorizacaoUnavailable = 1,
        ComunicationFailure = 2,
        InternalError = 3,
        ServiceUnavailable = 4
    }
}
