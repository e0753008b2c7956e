/*
 * Simplified-DANFE counterpart of the NF-e generator: GerarDanfe hands off to GerarDanfeNF, which
 * builds a DanfeDataSet from the XML with a null logo. GerarBytes wraps it in a
 * DanfeNfeSimplificadaReport, registers a second data set named "DANFeNFeSimplificada", then
 * prepares and exports. No stub customization is applied.
 */
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFeSimplificada
{
    public class NfeSimplificadaDanfe : DanfeBase
    {
        private byte[] GerarDanfeNF(DadosDanfe dadosDanfe)
        {
            var danfeGenerator = new DanfeGenerator();
            var danfeDataSet = danfeGenerator.GenerateDanfe(dadosDanfe.Xml, (byte[])null, "");
            var danfeBytes = GerarBytes(danfeDataSet, dadosDanfe, Via.Consumidor, Formato.Normal);
            return danfeBytes;
        }

        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var danfe = new DanfeNfeSimplificadaReport(dataSet);
            danfe.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFeSimplificada"));
            danfe.Prepare();
            var bytes = _danfeExport.Export(dadosDanfe, danfe);
            return bytes;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeNF(dadosDanfe);
        }
    }
}
