/*
 * Receives a note from its XML; NFCe answers with NotSupportedException.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace Client.BLL.Produtos
{
    public interface IRecebeNF
    {
        RetornoPadrao RecebeNF(DadosXml dadosXML);
    }
}
