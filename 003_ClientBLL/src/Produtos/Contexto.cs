/*
 * Exposes the fiscal-document operations of several interfaces through one class. Each call is
 * forwarded unchanged to the IOperacoes instance given to the constructor, and its RetornoPadrao
 * is returned as is. Contexto keeps no state besides that reference and does no validation. Any
 * exception from the operations object passes straight through to the caller.
 */
using Client.DAL.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Download;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;

namespace Client.BLL.Produtos
{
  public partial class Contexto : IAutoriza, IConsulta, IInutiliza, ICancela, IAutorizaContingencia, ICartaCorrecao, IManifesta, IManifestaXml, IRecebeNF
  {

    private readonly IOperacoes operacoes;

    /// <summary>
    /// The reference is stored without a null check, so a null argument only shows up as a
    /// NullReferenceException on the first forwarded call.
    /// </summary>
    public Contexto(IOperacoes operacoes)
    {
      this.operacoes = operacoes;
    }

    public RetornoPadrao Cancela(DadosCancelamento dadosCancelamento)
    {
      return operacoes.Cancela(dadosCancelamento);
    }

    public RetornoPadrao Consulta(DadosConsulta dadosConsulta, bool bConsulta_PDV, bool bSomente_Consulta = false, bool verificaProcessoIncompleto = true
      , bool consultaExterna = false, bool consultaGeral = false)
    {
      // Consulta goes through an explicit cast to IConsulta rather than the field's declared type,
      // so the injected object must also implement IConsulta or this line throws
      // InvalidCastException. All six arguments, defaults included, are passed through in the same
      // order.
      return ((IConsulta)operacoes).Consulta(dadosConsulta
        , bConsulta_PDV
        , bSomente_Consulta
        , verificaProcessoIncompleto
        , consultaExterna
        , consultaGeral);
    }

    public RetornoPadrao GetUltimaNota(string CNPJ, string serie)
    {
      return operacoes.GetUltimaNota(CNPJ, serie);
    }

    public RetornoPadrao GetValidadeCertificado(DadosConsulta dadosConsulta)
    {
      return operacoes.GetValidadeCertificado(dadosConsulta);
    }

    public RetornoPadrao Inutiliza(DadosInutilizacao dadosInutilizacao)
    {
      return operacoes.Inutiliza(dadosInutilizacao);
    }
 
    public RetornoPadrao Manifesta(DadosCancelamento dadosManifestacao)
    {
      return operacoes.Manifesta(dadosManifestacao);
    }

    public RetornoPadrao ManifestaSemNFe(DadosCancelamento dadosManifestacao)
    {
      return operacoes.ManifestaSemNFe(dadosManifestacao);
    }

    public RetornoPadrao ManifestaXml(DadosXml dadosXml)
    {
      return operacoes.ManifestaXml(dadosXml);
    }

    public RetornoPadrao ManifestaXmlSemNFe(DadosXml dadosXml)
    {
      return operacoes.ManifestaXmlSemNFe(dadosXml);
    }

    public RetornoPadrao RecebeNF(DadosXml dadosXML)
    {
      return operacoes.RecebeNF(dadosXML);
    }
  }
}
