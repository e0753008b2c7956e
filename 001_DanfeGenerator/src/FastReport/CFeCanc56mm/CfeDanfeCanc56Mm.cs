/*
 * Builds the 56 mm cancelled-CFe report from the data set and details, registers a data set built
 * from the XML, prepares it and returns the exporter's bytes.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.CFeCanc56mm
{
    public class CfeDanfeCanc56Mm : DanfeBase
    {
        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var dCancelada = new DanfeCfeCanc56MmReport(dataSet, dadosDanfe);
            dCancelada.TextFormatForLinux();
            dCancelada.RegisterData(GetDanfeDataSet(dadosDanfe.Xml,"DANFeCFeCanc56mm"));
            // Prepare runs after RegisterData so the report is built with the data source
            // registered just above.
            dCancelada.Prepare();

            var bytes = _danfeExport.Export(dadosDanfe, dCancelada);

            return bytes;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe) => GerarDanfeCFe(dadosDanfe);

    }
}
