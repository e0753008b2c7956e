using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;

namespace Client.BLL.Produtos
{
    /// <summary>
    /// Recipient's manifestation on an incoming NF-e, with or without the note on file.
    /// </summary>
    public interface IManifesta
    {
        RetornoPadrao Manifesta(DadosCancelamento dadosManifestacao);

        RetornoPadrao ManifestaSemNFe(DadosCancelamento dadosManifestacao);
    }
}
