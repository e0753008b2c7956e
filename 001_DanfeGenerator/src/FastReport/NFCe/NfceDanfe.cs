/*
 * Renders NFCe receipts to bytes by building a DanfeNfceReport, registering a dataset built from
 * the XML, preparing the report and exporting it through _danfeExport. The two-copy path prepares
 * the same report twice, consumer copy then establishment copy, and each Prepare(true) appends
 * pages, so one export holds both copies.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFCe
{
    public class NfceDanfe : DanfeBase
    {
        protected override byte[] Gerar2ViasBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Formato formato)
        {
            DanfeNfceReport report = new DanfeNfceReport(dataSet, dadosDanfe, formato);

            var dtSet = GetDanfeDataSet(dadosDanfe.Xml, "DanfeNfce");
            report.TextFormatForLinux();

            report.SetDocumentCopyType(Via.Consumidor);
            report.RegisterData(dtSet);
            report.Prepare(true);

            // The copy type changes between prepares because the copy row reads it at print time.
            report.SetDocumentCopyType(Via.Estabelecimento);
            report.RegisterData(dtSet);
            report.Prepare(true);
            
            byte[] tmpArray = _danfeExport.Export(dadosDanfe, report);

            return tmpArray;
        }

        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            DanfeNfceReport report = new DanfeNfceReport(dataSet, dadosDanfe, formato);
            report.TextFormatForLinux();

            report.SetDocumentCopyType(via);
            report.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DanfeNfce"));

            report.Prepare();

            byte[] result = _danfeExport.Export(dadosDanfe, report);

            return result;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeNFC(dadosDanfe);
        }
    }
}
