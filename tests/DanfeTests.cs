using DanfeGenerator.FastReport;
using DanfeGenerator.Models;
using Xunit;
using static Tests.DanfeDocuments;

namespace Tests
{
    public class DanfeTests
    {
        private static byte[] Print(DanfeType type, string xml, string format = "PDF", int tipo = 1) =>
            new DanfeGeneratorFactory().Create(type).GetReportBytes(new DadosDanfe
            {
                Xml = xml,
                RenderReportFormat = format,
                Tipo = tipo,
                Mensagem = "",
                ImprimeRodape = true,
                UrlAutorizacao = "https://www.homologacao.nfce.fazenda.sp.gov.br/qrcode?p=" + NfceKey,
                Customizacao = new CustomizacaoDanfe { Canhoto = (int)CustomizacaoCanhoto.Todas },
            });

        [Theory]
        [InlineData(DanfeType.NFCeDanfe)]
        public void Prints_document_key_values(DanfeType type)
        {
            var text = PdfText(Print(type, NfeProc(nfce: true)));
            System.IO.File.WriteAllText("/tmp/danfe_" + type + ".txt", text);
            System.IO.File.WriteAllBytes("/tmp/danfe_" + type + ".png", Print(type, NfeProc(nfce: true), "PNG"));
            Assert.Contains(Issuer, text);
            Assert.Contains(Item1, text);
            Assert.Contains(Item2, text);
            Assert.Contains("35,25", text);
            Assert.Contains(NfceKey, Compact(text));
        }
    }
}
