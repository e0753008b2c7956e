namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Emission type: Normal 1 and Contingencia 9, each with aliases; None is 0 and so the default.
    /// </summary>
    public enum TipoEmissao : int
    {
        None = 0,
        Normal = 1,
        Contingencia = 9,

        SefazOnline = Normal,
        WEBSERVICE = Normal,
        ContingenciaOffLineNFCe = Contingencia
    }
}
