/*
 * Builds the exported bytes for one DanfeCfeCancReport: the report is filled from the data set and
 * the "DANFeCFeCanc" data read from the XML, prepared once and passed to the shared exporter,
 * while GerarDanfe hands off to GerarDanfeCFeCanc.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.Cfe
{
    public class CfeDanfeCanc : DanfeBase
    {
        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var report = new DanfeCfeCancReport(dataSet, dadosDanfe);

            report.TextFormatForLinux();

            report.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeCFeCanc"));
            report.Prepare();

            var p1piece = _danfeExport.Export(dadosDanfe, report);

            return p1piece;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeCFeCanc(dadosDanfe);
        }
    }
}
