/*
 * Each name has a fixed value from 0 to 7 with no gaps, Autorizando first and DenegadaEntidade
 * last.
 */
namespace Client.Common.Models
{
    /// <summary>
    /// situacao of RetornoAutorizacoes.
    /// </summary>
    public enum SituacaoNota
    {
        Autorizando = 0,
        Transmitida = 1,
        Autorizada = 2,
        Cancelada = 3,
        Inutilizada = 4,
        Rejeitada = 5,
        AguardandoContingencia = 6,
        DenegadaEntidade = 7
    }
}
