/*
 * Recipient's manifestation given as XML, with a variant for when the note is not on file.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace Client.BLL.Produtos
{
    public interface IManifestaXml
    {
        RetornoPadrao ManifestaXml(DadosXml dadosXml);

        RetornoPadrao ManifestaXmlSemNFe(DadosXml dadosXml);
    }
}
