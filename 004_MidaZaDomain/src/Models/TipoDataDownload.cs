namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Date kinds for downloads: Operacao is 1 and Emissao is 2.
    /// </summary>
    public enum TipoDataDownload : int
    {
        Operacao = 1,
        Emissao = 2
    }
}
