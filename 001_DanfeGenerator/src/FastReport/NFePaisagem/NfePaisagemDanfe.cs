/*
 * Builds the landscape report for a DadosDanfe. GerarDanfe parses the XML into a DanfeDataSet.
 * GerarBytes then builds the report, registers data under "DANFeNFePaisagem", and applies the
 * receipt-stub customization before preparing and exporting. The customization toggles two groups
 * of controls, the note value and the recipient name, depending on a CustomizacaoCanhoto value.
 */
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFePaisagem
{
  public class NfePaisagemDanfe : DanfeBase
  {
    private static void CustomizaCanhoto(CustomizacaoCanhoto customizacao, DanfeNfePaisagemReport danfe)
    {
      ExibirValorNota(customizacao, danfe);
      ExibirNomeDestinatario(customizacao, danfe);
    }

    private static void ExibirNomeDestinatario(CustomizacaoCanhoto customizacao, DanfeNfePaisagemReport danfe)
    {
      // With Destinatario the name group is shown while ExibirValorNota hides the value group.
      // Todas shows both groups, and any other value hides both.
      var exibe = customizacao == CustomizacaoCanhoto.Destinatario || customizacao == CustomizacaoCanhoto.Todas;
      danfe.CtrDestName.Visible = exibe;
      danfe.TxtDestName.Visible = exibe;
      danfe.TxtVlrDestName.Visible = exibe;
    }

    private static void ExibirValorNota(CustomizacaoCanhoto customizacao, DanfeNfePaisagemReport danfe)
    {
      var exibe = customizacao == CustomizacaoCanhoto.ValorNota || customizacao == CustomizacaoCanhoto.Todas;
      danfe.CtrVlDoc.Visible = exibe;
      danfe.TxtValorNota.Visible = exibe;
      danfe.TxtVlrTotalNota.Visible = exibe;
    }

    /// <summary>
    /// Canhoto is cast to CustomizacaoCanhoto. A value matching none of the compared members hides
    /// both control groups.
    /// </summary>
    private void AplicaCustomizacaoDanfe(
      CustomizacaoDanfe customizacao,
      DanfeNfePaisagemReport danfe) => 
        CustomizaCanhoto(
          (CustomizacaoCanhoto)customizacao.Canhoto,
          danfe);

    private byte[] GerarDanfeNF(DadosDanfe dadosDanfe)
    {
      var danfeDataSet = new DanfeGenerator()
        .GenerateDanfe(dadosDanfe.Xml, (byte[])null, "");

      return GerarBytes(danfeDataSet, dadosDanfe, Via.Consumidor, Formato.Normal);
    }

    protected override byte[] GerarBytes(
      DanfeDataSet dataSet,
      DadosDanfe dadosDanfe,
      Via via,
      Formato formato)
    {
      DanfeNfePaisagemReport danfe = new DanfeNfePaisagemReport(dataSet);
      danfe.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFePaisagem"));
      // Visibility is set before Prepare so that the prepared pages reflect it.
      AplicaCustomizacaoDanfe(
        dadosDanfe.Customizacao,
        danfe);
      danfe.Prepare();
      var retorno = _danfeExport.Export(dadosDanfe, danfe);
      return retorno;
    }

    protected override byte[] GerarDanfe(DadosDanfe dadosDanfe) => GerarDanfeNF(dadosDanfe);
  }
}
