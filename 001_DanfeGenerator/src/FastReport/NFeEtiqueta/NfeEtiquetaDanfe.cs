/*
 * Builds the label output for a DadosDanfe. GerarDanfe parses the XML into a DanfeDataSet, and
 * GerarBytes then builds the label report on it, registers data under "DANFeNFe", prepares the
 * report and exports it.
 */
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFeEtiqueta
{
  public class NfeEtiquetaDanfe : DanfeBase
  {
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
      DanfeNfeEtiquetaReport danfe = new DanfeNfeEtiquetaReport(dataSet, dadosDanfe);
      danfe.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFe"));
      // RegisterData comes first so that the registered data is available when Prepare runs the
      // report.
      danfe.Prepare();
      var retorno = _danfeExport.Export(dadosDanfe, danfe);
      return retorno;
    }

    protected override byte[] GerarDanfe(DadosDanfe dadosDanfe) => GerarDanfeNF(dadosDanfe);
  }
}
