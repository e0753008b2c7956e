/*
 * Produces DANFE bytes for the consumer copy. The NFe XML and logo are parsed into a DanfeDataSet,
 * the report is built from it, the XML is also registered as the "DANFeNFe" data source, and the
 * prepared report goes to _danfeExport.
 */
using DanfeGenerator;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFeEtiquetaSC
{
    public class NfeDanfeEtiquetaSC : DanfeBase
    {
        private byte[] GerarDanfeNF(DadosDanfe dadosDanfe)
        {
            var dataSet = new global::DanfeGenerator.DanfeGenerator().GenerateDanfe(dadosDanfe.Xml, dadosDanfe.LogoBinary, "");

            var arquivoBytes = this.GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Normal); 

            return arquivoBytes;
        }

        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var relatorio = new DanfeNfeEtiquetaScReport(dataSet, dadosDanfe);

            // Registration must come before Prepare, because Prepare raises the band events and
            // GetValueStringFrom reads columns of this registered source.
            relatorio.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFe"));
            relatorio.Prepare();

            return _danfeExport.Export(dadosDanfe, relatorio);
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeNF(dadosDanfe);
        }
    }
}
