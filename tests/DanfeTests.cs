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
                ImprimeVlrNfe = true,
                UrlAutorizacao = "https://www.homologacao.nfce.fazenda.sp.gov.br/qrcode?p=" + NfceKey,
                Customizacao = new CustomizacaoDanfe { Canhoto = (int)CustomizacaoCanhoto.Todas },
            });

        private static string Document(DanfeType type) => type switch
        {
            DanfeType.NFCeDanfe or DanfeType.NFCeDanfe56mm or DanfeType.NFCeDanfeEcologica => NfeProc(nfce: true),
            DanfeType.CFeDanfe or DanfeType.CFeDanfe56mm => Cfe(),
            DanfeType.CFeDanfeCanc or DanfeType.CFeDanfeCanc56mm => CfeCanc(),
            _ => NfeProc(nfce: false),
        };

        private static string Key(DanfeType type) => type switch
        {
            DanfeType.NFCeDanfe or DanfeType.NFCeDanfe56mm or DanfeType.NFCeDanfeEcologica => NfceKey,
            DanfeType.CFeDanfe or DanfeType.CFeDanfe56mm => CfeKey,
            DanfeType.CFeDanfeCanc or DanfeType.CFeDanfeCanc56mm => CfeCancKey,
            _ => NfeKey,
        };

        [Theory]
        [InlineData(DanfeType.NFCeDanfe)]
        [InlineData(DanfeType.NFCeDanfe56mm)]
        [InlineData(DanfeType.NFCeDanfeEcologica)]
        [InlineData(DanfeType.NFeDanfe)]
        [InlineData(DanfeType.NFeDanfeSimplificado)]
        [InlineData(DanfeType.NFeEtiquetaSC)]
        [InlineData(DanfeType.NFeEtiqueta)]
        [InlineData(DanfeType.NFePaisagem)]
        [InlineData(DanfeType.CFeDanfe)]
        [InlineData(DanfeType.CFeDanfe56mm)]
        [InlineData(DanfeType.CFeDanfeCanc)]
        [InlineData(DanfeType.CFeDanfeCanc56mm)]
        public void Prints_document_key_values(DanfeType type)
        {
            var text = PdfText(Print(type, Document(type)));
            System.IO.File.WriteAllText("/tmp/danfe_" + type + ".txt", text);
            System.IO.File.WriteAllBytes("/tmp/danfe_" + type + ".png", Print(type, Document(type), "PNG"));
            Assert.Contains(Issuer, text);
            Assert.Contains("35,25", text);
            Assert.Contains(Key(type), Compact(text));
            if (type is not (DanfeType.NFeEtiqueta or DanfeType.NFCeDanfeEcologica or DanfeType.CFeDanfeCanc or DanfeType.CFeDanfeCanc56mm))
            {
                Assert.Contains(Item1, text);
                Assert.Contains(Item2, text);
            }
        }
    }
}
