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
        Paisagem = 8,
        /// <summary>
        /// Spellings of the client: the NFC-e's authorization, its two copies and the SVC
        /// contingency copies; the NF-e's normal, simplified, SC label, label and landscape
        /// layouts.
        /// </summary>
        NORMAL = 1,
        Autorizacao = 1,
        Autorizacao2Vias = 2,
        ContingenciaSvc = 4,
        NFCESIMPLIFICADA = 5,
        NFES = 6,
        CUPOM_TERMICO_NFCE = 7,
        NFCE = 8
    }

}
