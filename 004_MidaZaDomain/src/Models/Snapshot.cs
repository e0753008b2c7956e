namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Stages whose content is captured: the client request, then SEFAZ requests and responses,
    /// each normal and cancellation.
    /// </summary>
    public enum Snapshot : int
    {
        ClientRequest = 0,
        SefazRequest = 1,
        SefazRequestCancelamento = 2,
        SefazResponse = 3,
        SefazResponseCancelamento = 4
    }
}
