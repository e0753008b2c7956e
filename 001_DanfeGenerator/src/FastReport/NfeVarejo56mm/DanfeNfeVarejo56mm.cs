/*
 * Builds the 56mm NFC-e DANFE as bytes from a FastReport report, either as one chosen copy or as
 * both copies in a single document. Each path creates the report, applies the Linux text
 * formatting, sets the copy type, binds the data set read from the XML under the "DANFeNFCe56mm"
 * name, prepares it and passes it to DanfeExport.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using DanfeGenerator.Models.Datasource;

namespace DanfeGenerator.FastReport.NfeVarejo56mm;

/// <summary>
/// Generates the DANFE NFC-e in the 56mm version - FastReport.
/// </summary>
public class DanfeNfeVarejo56mm : DanfeBase
{
    protected override byte[] Gerar2ViasBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Formato formato)
    {
        var viasReport = new DanfeNfeVarejo56MmReport(dataSet, dadosDanfe, formato);
        // Read once from the XML and registered again for each of the two preparation passes
        // below.
        var danfeData = GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFCe56mm");
        viasReport.TextFormatForLinux();

        viasReport.SetDocumentCopyType(Models.Via.Consumidor);
        viasReport.RegisterData(danfeData);
        // Prepare(true) appends pages, so the establishment copy lands after the consumer copy in
        // one prepared report that is exported once.
        viasReport.Prepare(true);

        viasReport.SetDocumentCopyType(Models.Via.Estabelecimento);
        viasReport.RegisterData(danfeData);
        viasReport.Prepare(true);

        return DanfeExport.Export(dadosDanfe, viasReport, 600, 15, 320);
    }

    protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Models.Via via,
        Formato formato)
    {
        var bytesReport = new DanfeNfeVarejo56MmReport(dataSet, dadosDanfe, formato);
        bytesReport.TextFormatForLinux();
        bytesReport.SetDocumentCopyType(via);
        bytesReport.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFCe56mm"));
        bytesReport.Prepare();

        return DanfeExport.Export(dadosDanfe, bytesReport, 600, 15, 320);
    }

    protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
    {
        // Hands off to the shared NFC-e routine inherited from DanfeBase.
        return GerarDanfeNFC(dadosDanfe);
    }
}
