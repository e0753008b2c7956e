/*
 * Authorization of a note from its XML payload, answered as RetornoPadrao.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace Client.BLL.Produtos
{
    public interface IAutoriza
    {
        RetornoPadrao Autoriza(DadosXml dadosXml);
    }
}
