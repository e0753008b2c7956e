using System;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;

namespace Client.BLL.Produtos
{
  /// <summary>
  /// The operations that each product names in its own way: they go to the product's method,
  /// and a product without one answers NotSupportedException.
  /// </summary>
  public partial class Contexto
  {
    public RetornoPadrao Autoriza(DadosXml dadosXml)
    {
      return operacoes switch
      {
        NFe nfe => nfe.Autoriza(dadosXml),
        NFCe nfce => nfce.AutorizaXml(dadosXml),
        _ => throw new NotSupportedException()
      };
    }

    public RetornoPadrao AutorizaContingencia(long idContingencia)
    {
      return operacoes switch
      {
        NFe nfe => nfe.AutorizaDpec(idContingencia),
        NFCe nfce => nfce.AutorizaContingencia(idContingencia),
        _ => throw new NotSupportedException()
      };
    }

    public RetornoPadrao CartaCorrecao(DadosCancelamento dadosEvento)
    {
      return operacoes switch
      {
        NFe nfe => nfe.CartaCorrecao(dadosEvento),
        _ => throw new NotSupportedException()
      };
    }
  }
}
