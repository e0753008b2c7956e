namespace MidaZa.Domain.Models
{
    /// <summary>
    /// DANFE print layout.
    /// </summary>
    public enum TipoEmissaoDanfe : int
    {
        Normal = 1,
        NormalContingencia = 2,
        Resumido = 3,
        ResumidoContigencia = 4,
        EtiquetaSimplificada = 5,
        EtiquetaSC = 6,
        Etiqueta = 7,
        Paisagem = 8
    }

}
