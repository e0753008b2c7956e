using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Consulta;

namespace Client.BLL.Produtos
{
    /// <summary>
    /// Operations every fiscal product offers to Contexto; a product that lacks one answers
    /// NotSupportedException.
    /// </summary>
    public interface IOperacoes : ICancela, IInutiliza, IManifesta, IManifestaXml, IRecebeNF
    {
        RetornoPadrao GetUltimaNota(string CNPJ, string serie);

        RetornoPadrao GetValidadeCertificado(DadosConsulta dadosConsulta);
    }
}
