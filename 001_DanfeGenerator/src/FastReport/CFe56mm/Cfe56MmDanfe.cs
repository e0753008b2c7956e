/*
 * Builds the 56 mm CFe receipt. GerarDanfe hands off to the inherited GerarDanfeCFe, and
 * GerarBytes creates the report, registers data read from the XML, prepares it and exports it to
 * bytes.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.CFe56mm
{
    public class Cfe56MmDanfe : DanfeBase
    {
        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var report = new DanfeCfe56MmReport(dataSet, dadosDanfe, formato);
            report.TextFormatForLinux();
            report.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeCFe56mm"));
            // Prepare runs after RegisterData, so the pages are built from the registered data
            // before the export.
            report.Prepare();
            byte[] bytes = _danfeExport.Export(dadosDanfe, report);

            return bytes;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeCFe(dadosDanfe);
        }

    }
}
