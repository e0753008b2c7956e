/*
 * Request kinds numbered from 0: NFC-e, cancellation, inutilization.
 */
namespace Client.Common.Models
{
    public enum TipoSolicitacao
    {
        NFCE = 0,
        Cancelamento = 1,
        Inutilizacao = 2
    }
}
