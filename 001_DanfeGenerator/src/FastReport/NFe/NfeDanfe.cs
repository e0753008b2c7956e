/*
 * Turns NF-e XML into DANFE bytes. GerarDanfe hands off to GerarDanfeNF, which builds a
 * DanfeDataSet from the XML and logo and passes it to GerarBytes. GerarBytes wraps the data in a
 * DanfeNfeReport, registers a second data set named "DANFeNFe", applies the stub (canhoto)
 * customization, then prepares and exports. The customization is three static steps keyed on
 * CustomizacaoCanhoto: ValorNota shows the note-value fields, Destinatario the recipient-name
 * fields, Todas both, and any other value neither.
 */
using FastReport;
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using Formato = DanfeGenerator.Models.Formato;

namespace DanfeGenerator.FastReport.NFe
{
    public class NfeDanfe : DanfeBase
    {
        private static void AplicarLarguraNomeEmitente(CustomizacaoCanhoto customizacao, DanfeNfeReport danfe)
        {
            // Runs for every case except ValorNota and Todas, for example Destinatario, and sets
            // the emitter-name box to the product-title label's width; while the value fields are
            // shown the width is left unchanged.
            if (!(customizacao == CustomizacaoCanhoto.ValorNota || customizacao == CustomizacaoCanhoto.Todas))
            {
                danfe.txtRecebNomeEmit.Width = danfe.lblRecebProdTitle.Width;
            }
        }

        private static void CustomizaCanhoto(CustomizacaoCanhoto customizacao, DanfeNfeReport danfe)
        {
            AplicarLarguraNomeEmitente(customizacao, danfe);
            ExibirValorNota(customizacao, danfe);
            ExibirNomeDestinatario(customizacao, danfe);
        }

        private static void ExibirNomeDestinatario(CustomizacaoCanhoto customizacao, DanfeNfeReport danfe)
        {
            var visible = customizacao == CustomizacaoCanhoto.Destinatario || customizacao == CustomizacaoCanhoto.Todas;
            danfe.CtDestName.Visible = visible;
            danfe.TxDestName.Visible = visible;
            danfe.TxVlrDestName.Visible = visible;
        }

        private static void ExibirValorNota(CustomizacaoCanhoto customizacao, DanfeNfeReport danfe)
        {
            var visible = customizacao == CustomizacaoCanhoto.ValorNota || customizacao == CustomizacaoCanhoto.Todas;
            danfe.CtVlrDoc.Visible = visible;
            danfe.TxValorNota.Visible = visible;
            danfe.TxVlrTotalNota.Visible = visible;
        }

        private void AplicaCustomizacaoDanfe(CustomizacaoDanfe customizacao, DanfeNfeReport danfe)
        {
            // A Canhoto value that matches none of the named cases hides both field groups and
            // still widens the emitter name.
            CustomizaCanhoto((CustomizacaoCanhoto)customizacao.Canhoto, danfe);
        }

        private byte[] GerarDanfeNF(DadosDanfe dadosDanfe)
        {
            var danfeGenerator = new DanfeGenerator();
            var danfeDataSet = danfeGenerator.GenerateDanfe(dadosDanfe.Xml, dadosDanfe.LogoBinary, "");
            var danfeBytes = GerarBytes(danfeDataSet, dadosDanfe, Via.Consumidor, Formato.Normal);
            return danfeBytes;
        }

        protected override byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato)
        {
            var danfe = new DanfeNfeReport(dataSet, dadosDanfe);
            danfe.RegisterData(GetDanfeDataSet(dadosDanfe.Xml, "DANFeNFe"));
            AplicaCustomizacaoDanfe(dadosDanfe.Customizacao, danfe);
            // Customization comes before Prepare because Prepare builds the pages from the
            // objects' current visibility and width.
            danfe.Prepare();
            var bytes = _danfeExport.Export(dadosDanfe, danfe);
            return bytes;
        }

        protected override byte[] GerarDanfe(DadosDanfe dadosDanfe)
        {
            return GerarDanfeNF(dadosDanfe);
        }
    }
}
