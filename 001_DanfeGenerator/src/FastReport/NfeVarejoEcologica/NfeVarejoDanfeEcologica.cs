/*
 * Builds the bytes for the ecological NFC document with NfeVarejoEcologicaReport, using the XML as
 * a data source named DANFeNFCeEcologica. One copy uses the requested Via. Two copies are the
 * consumer and establishment copies prepared in turn on one instance, with pages appended. Both
 * paths export with the same fixed arguments, and GerarDanfe hands off to GerarDanfeNFC.
 */
using DanfeGenerator.Common;
using DanfeGenerator.Extensions;
using DanfeGenerator.Models.Datasource;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NfeVarejoEcologica
{
    public class NfeVarejoDanfeEcologica : DanfeBase
    {
        protected override byte[] Gerar2ViasBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Formato formato)
        {
            // The report is built from the dataset and DadosDanfe only; the formato argument is
            // not passed to it.
            var report = new NfeVarejoEcologicaReport(dataSet, dadosDanfe);
            var dataSourceMemory = GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFCeEcologica");
            report.TextFormatForLinux();

            report.SetDocumentCopyType(Via.Consumidor);
            report.RegisterData(dataSourceMemory);
            report.Prepare(true);

            // The second Prepare(true) appends the establishment copy after the consumer copy in
            // the same report.
            report.SetDocumentCopyType(Via.Estabelecimento);
            report.RegisterData(dataSourceMemory);
            report.Prepare(true);

            return DanfeExport.Export(dadosDanfe, report, 600, 15, 320);
        }

        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var report = new NfeVarejoEcologicaReport(dataSet, dadosDanfe);
            var dataSourceMemory = GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFCeEcologica");
            report.TextFormatForLinux();

            report.SetDocumentCopyType(via);
            report.RegisterData(dataSourceMemory);
            report.Prepare();

            return DanfeExport.Export(dadosDanfe, report, 600, 15, 320);
        }
        
        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeNFC(dadosDanfe);
        }
    }
}
