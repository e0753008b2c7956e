/*
 * Inutilization of one note number or of a range of numbers.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;

namespace Client.BLL.Produtos
{
    public interface IInutiliza
    {
        RetornoPadrao Inutiliza(DadosInutilizacao dadosInutilizacao);
    }
}
