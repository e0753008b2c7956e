/*
 * Two states, NaoEnviado at 0 and ECONF at 1; default(StatusSincronizacaoMid) is NaoEnviado.
 */
namespace Client.Common.Models
{
    public enum StatusSincronizacaoMid
    {
        NaoEnviado = 0,
        ECONF = 1
    }
}
