/*
 * Produces CF-e receipt bytes. GerarDanfe hands off to the base class's GerarDanfeCFe. GerarBytes
 * builds the report, registers data parsed from the XML, prepares it and exports it.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.Cfe
{
    public class CfeDanfe : DanfeBase
    {
        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var report = new DanfCfeReport(dataSet, dadosDanfe, formato);
            report.TextFormatForLinux();
            // The data is registered under the name "DANFeCFe" and must be in place before Prepare
            // runs.
            report.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeCFe"));
            report.Prepare();

            var relatorioBytes = _danfeExport.Export(dadosDanfe, report);
            return relatorioBytes;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeCFe(dadosDanfe);
        }

    }

}
