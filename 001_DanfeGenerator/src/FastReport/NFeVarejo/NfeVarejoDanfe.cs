/*
 * Builds the bytes for the NfeVarejo document with DanfeNfeVarejoReport and a data source made
 * from the XML. The single-copy path prepares one copy with the requested Via. The two-copy path
 * prepares the consumer copy and then the establishment copy on the same report instance,
 * appending pages. Both paths export with the same fixed arguments.
 */
using DanfeGenerator.Common;
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using DanfeGenerator.Models.Datasource;

namespace DanfeGenerator.FastReport.NFeVarejo
{
    public class NfeVarejoDanfe : DanfeBase
    {
        protected override byte[] Gerar2ViasBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Formato formato)
        {
            var report = new DanfeNfeVarejoReport(dataSet, dadosDanfe, formato);
            // Built once here and registered again before each Prepare, so both copies print from
            // the same data.
            var dataSourceMemory = GetDanfeDataSet(dadosDanfe.Xml, "DanfeNfeVarejo");
            report.TextFormatForLinux();

            report.SetDocumentCopyType(Via.Consumidor);
            report.RegisterData(dataSourceMemory);
            report.Prepare(true);

            // Prepare(true) appends the establishment copy's pages after the consumer copy's, so
            // the export holds both.
            report.SetDocumentCopyType(Via.Estabelecimento);
            report.RegisterData(dataSourceMemory);
            report.Prepare(true);

            return DanfeExport.Export(dadosDanfe, report, 600, 15, 320);
        }
        
        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var report = new DanfeNfeVarejoReport(dataSet, dadosDanfe, formato);
            report.TextFormatForLinux();
            
            report.SetDocumentCopyType(via);
            report.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DanfeNfeVarejo"));
            report.Prepare();

            return DanfeExport.Export(dadosDanfe, report, 600, 15, 320);
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeNFC(dadosDanfe);
        }
    }
}
