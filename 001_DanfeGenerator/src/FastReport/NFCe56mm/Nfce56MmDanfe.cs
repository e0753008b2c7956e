/*
 * Produces the exported bytes of a 56 mm NFC-e DANFE, either as a single copy for a given Via or
 * as both copies in one output. Each path builds a DanfeNfce56MmReport, sets the copy type,
 * registers the "DANFeNFCe56mm" data from the XML, prepares it and hands the result to the shared
 * exporter, while GerarDanfe hands off to GerarDanfeNFC.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFCe56mm
{
    public class Nfce56MmDanfe : DanfeBase
    {
        protected override byte[] Gerar2ViasBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Formato formato)
        {
            var report = new DanfeNfce56MmReport(dataSet, dadosDanfe, formato);
            var ds = GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFCe56mm");

            report.TextFormatForLinux();

            //Primeira via do documento > Via Consumidor
            report.SetDocumentCopyType(Via.Consumidor);
            report.RegisterData(ds);
            // Prepare(true) appends the new pages to those already prepared, so the consumer copy
            // and the establishment copy end up in one document that is exported once.
            report.Prepare(true);

            //Segunda via do documento > Via Estabelecimento
            report.SetDocumentCopyType(Via.Estabelecimento);
            report.RegisterData(ds);
            report.Prepare(true);

            var bytes = _danfeExport.Export(dadosDanfe, report);

            return bytes;
        }

        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var report = new DanfeNfce56MmReport(dataSet, dadosDanfe, formato);

            report.TextFormatForLinux();

            report.SetDocumentCopyType(via);
            report.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFCe56mm"));
            // Without the append flag, only this single copy is prepared before export.
            report.Prepare();

            var p1piece = _danfeExport.Export(dadosDanfe, report);

            return p1piece;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeNFC(dadosDanfe);
        }
    }
}
