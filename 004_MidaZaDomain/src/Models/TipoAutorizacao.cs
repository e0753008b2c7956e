namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Authorization kinds 1 to 4; SEFAZ is an alias of NormalSincrono.
    /// </summary>
    public enum TipoAutorizacao : int
    {
        NormalSincrono = 1,
        NormalAssincrono = 2,
        Contingencia = 3,
        Inutilizacao = 4,

        SEFAZ = NormalSincrono
    }
}
