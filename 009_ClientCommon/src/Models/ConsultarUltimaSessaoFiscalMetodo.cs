/*
 * Two call kinds, sending sale data or cancelling the last sale, numbered 1 and 2.
 */
namespace Client.Common.Models
{
    public enum ConsultarUltimaSessaoFiscalMetodo
    {
        EnviarDadosVenda = 1,
        CancelarUltimaVenda = 2
    }
}
