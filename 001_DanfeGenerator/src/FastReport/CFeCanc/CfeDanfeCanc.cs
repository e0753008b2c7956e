/*
 * Builds the CFeCanc receipt as bytes. The report is created from the data set and document data,
 * gets Linux text formatting, and registers the XML as the "DANFeCFeCanc" source. It must be
 * prepared before export, because export works on the prepared pages. GerarDanfe hands off to the
 * base class's GerarDanfeCFeCanc.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using DanfeGenerator.Models.Datasource;

namespace DanfeGenerator.FastReport.CFeCanc
{
    public class CfeDanfeCanc : DanfeBase
    {
        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var danfeCFeCancReport = new DanfeCfeCancReport(dataSet, dadosDanfe);
            danfeCFeCancReport.TextFormatForLinux();
            danfeCFeCancReport.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeCFeCanc"));
            danfeCFeCancReport.Prepare();

            return DanfeExport.Export(dadosDanfe, danfeCFeCancReport, 600, 15, 320);
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeCFeCanc(dadosDanfe);
        }
    }
}
