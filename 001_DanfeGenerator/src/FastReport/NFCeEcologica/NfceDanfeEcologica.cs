/*
 * Builds NFC-e receipt bytes from DanfeNfceEcologicaReport. The report receives the caller's data
 * set for its handlers, while a separate data set built from the XML is registered as report data.
 * It is then prepared once or twice and exported.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFCeEcologica
{
    public class NfceDanfeEcologica : DanfeBase
    {
        /// <summary>
        /// Prepares the consumer copy and then the establishment copy, switching the copy type
        /// before each Prepare.
        /// </summary>
        protected override byte[] Gerar2ViasBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Formato formato)
        {
            var reportNFCeEcologica = new DanfeNfceEcologicaReport(dataSet, dadosDanfe);
            var danfeDataSet = GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFCeEcologica");

            reportNFCeEcologica.TextFormatForLinux();

            reportNFCeEcologica.SetDocumentCopyType(Via.Consumidor);
            reportNFCeEcologica.RegisterData(danfeDataSet);
            // Prepare(true) appends the new pages to the already prepared ones, so the single
            // export contains both copies in order.
            reportNFCeEcologica.Prepare(true);

            reportNFCeEcologica.SetDocumentCopyType(Via.Estabelecimento);
            reportNFCeEcologica.RegisterData(danfeDataSet);
            reportNFCeEcologica.Prepare(true);

            var bytes = _danfeExport.Export(dadosDanfe, reportNFCeEcologica);
            return bytes;
        }

        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var reportNFCeEcologica = new DanfeNfceEcologicaReport(dataSet, dadosDanfe);

            reportNFCeEcologica.TextFormatForLinux();

            // A single copy uses the copy type given by the via argument.
            reportNFCeEcologica.SetDocumentCopyType(via);
            reportNFCeEcologica.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFCeEcologica"));
            // A plain Prepare produces only this copy's pages.
            reportNFCeEcologica.Prepare();

            var bytes = _danfeExport.Export(dadosDanfe, reportNFCeEcologica);
            return bytes;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            // Delegates to GerarDanfeNFC.
            return GerarDanfeNFC(dadosDanfe);
        }
    }
}
