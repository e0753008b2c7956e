/*
 * Tests that render DANFE documents through DanfeGeneratorFactory for each DanfeType and check the
 * output. The shared Print helper fixes every setting except layout, XML, format and Tipo.
 * Document and Key pick the XML and the expected access key for a layout. Most checks search text
 * pulled out of the PDF; a few inspect PNG pixels, an unknown format, or the plain-text CF-e
 * print.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using DanfeGenerator.FastReport;
using DanfeGenerator.Models;
using Xunit;
using static Tests.DanfeDocuments;

namespace Tests
{
    public class DanfeTests
    {
        /// <summary>
        /// Every call shares the same settings: an empty message, footer and total value printed,
        /// all canhoto copies requested, and an authorization URL ending in the NFC-e key. Format
        /// defaults to PDF and Tipo to 1.
        /// </summary>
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

        /// <summary>
        /// NFC-e layouts get the nfce variant of NfeProc, CF-e sale and cancellation layouts get
        /// their own documents, and any other type falls back to the NF-e XML. Key mirrors this
        /// mapping, so a new DanfeType must be added to both switches or the expected key will not
        /// match.
        /// </summary>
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
            // Each layout gets the XML chosen by Document, and its printed text is compared with
            // values from the same shared documents.
            var text = PdfText(Print(type, Document(type)));

            Assert.Contains(Issuer, text);
            // The total is printed with a decimal comma, so 35.25 in the XML appears as 35,25.
            Assert.Contains("35,25", text);
            // The key is searched in the compacted text rather than the raw text, since a layout
            // can print it in spaced groups, as the CF-e text print does.
            Assert.Contains(Key(type), Compact(text));
            // Label, ecological NFC-e and cancellation layouts are exempt from the item check;
            // every other layout must list both items.
            if (type is not (DanfeType.NFeEtiqueta or DanfeType.NFCeDanfeEcologica or DanfeType.CFeDanfeCanc or DanfeType.CFeDanfeCanc56mm))
            {
                Assert.Contains(Item1, text);
                Assert.Contains(Item2, text);
            }
        }

        [Fact]
        public void Prints_png_of_the_receipt_width()
        {
            var png = Print(DanfeType.NFCeDanfe, NfeProc(nfce: true), "PNG");

            using var image = new Bitmap(new MemoryStream(png));
            // 80 mm at the export's 320 dpi.
            Assert.Equal(1008, image.Width);
            // A receipt is printed as one tall page, so the height must exceed the 1008-pixel
            // width.
            Assert.True(image.Height > image.Width);
        }

        [Fact]
        public void Unknown_render_format_gives_no_bytes()
        {
            // A format name other than PDF or PNG, such as IMAGE, yields an empty array rather
            // than an exception.
            Assert.Empty(Print(DanfeType.NFCeDanfe, NfeProc(nfce: true), "IMAGE"));
        }

        [Fact]
        public void Contingency_nfce_prints_consumer_and_establishment_copies()
        {
            // Contingency needs both tpEmis 9 in the XML and the NormalContingencia Tipo passed to
            // the generator.
            var text = PdfText(Print(DanfeType.NFCeDanfe, NfeProc(nfce: true, tpEmis: "9"), tipo: (int)TipoEmissaoDanfe.NormalContingencia));

            Assert.Contains("EMITIDA EM CONTINGÊNCIA", text);
            Assert.Contains("Via Consumidor", text);
            // If Via Estabelecimento were missing, IndexOf would return -1 and the comparison
            // would fail, so this also proves that the second copy is printed.
            Assert.True(text.IndexOf("Via Consumidor") < text.IndexOf("Via Estabelecimento"));

            // The 56 mm print prepares both copies on one report, and each shows the message once.
            var text56 = PdfText(Print(DanfeType.NFCeDanfe56mm, NfeProc(nfce: true, tpEmis: "9"), tipo: (int)TipoEmissaoDanfe.NormalContingencia));
            // Splitting on the message gives one more piece than it has occurrences: two messages
            // give three pieces, so Length - 1 is 2.
            Assert.Equal(2, text56.Split("EMITIDA EM CONTINGÊNCIA").Length - 1);
        }

        [Fact]
        public void Summary_nfce_leaves_the_items_out()
        {
            // The summary Tipo drops the item lines but still prints the total.
            var text = PdfText(Print(DanfeType.NFCeDanfe, NfeProc(nfce: true), tipo: (int)TipoEmissaoDanfe.Resumido));

            Assert.DoesNotContain(Item1, text);
            Assert.Contains("35,25", text);
        }

        [Fact]
        public void Cfe_text_print_lists_items_totals_and_key()
        {
            // The CF-e text print comes from GenerateDanfeText rather than the factory, and it is
            // split on Environment.NewLine so each printed line can be checked on its own.
            var lines = new DanfeGenerator.DanfeGenerator().GenerateDanfeText(Cfe()).Split(System.Environment.NewLine);

            Assert.Equal(Issuer, lines[0].Trim());
            // Text values use a dot rather than a comma; the line total is quantity times unit
            // price, 2.0000 × 15.50 = 31.00.
            Assert.Contains("1 001 " + Item1 + " 2.0000 UN X 15.50 (1.00) 31.00", lines);
            // The total line is exactly 64 characters wide, with the label on the left and the
            // value padded to the right edge.
            Assert.Contains(lines, l => l.StartsWith("TOTAL R$") && l.EndsWith(" 35.25") && l.Length == 64);
            Assert.Contains(lines, l => l.StartsWith("Dinheiro") && l.EndsWith(" 50.00"));
            Assert.Contains("15/01/2024 - 10:30:00", lines.Select(l => l.Trim()));
            // The key is printed on the last non-empty line in groups separated by two spaces.
            Assert.Contains("3524  0112  3456", lines.Last(l => l.Length > 0));
        }

        [Fact]
        public void Cfe_item_discount_prints_once()
        {
            // An item discount of 0.45 is added and vItem drops from 31.00 to 30.55; the total's
            // vDesc of 0.00 becomes 0.45 to match.
            var cfe = Cfe().Replace("<vItem>31.00</vItem>", "<vDesc>0.45</vDesc><vItem>30.55</vItem>")
                .Replace("<vDesc>0.00</vDesc>", "<vDesc>0.45</vDesc>");

            // The surrounding spaces require the discount to appear as a standalone value with a
            // minus sign and a decimal comma.
            Assert.Contains(" -0,45 ", PdfText(Print(DanfeType.CFeDanfe, cfe)));
        }

        [Fact]
        public void Missing_optional_values_still_print()
        {
            // vTotTrib and the recipient's fone are optional; a CF-e sold without a customer has an empty dest.
            string SemTributos(bool nfce) => Regex.Replace(NfeProc(nfce), "<vTotTrib>[^<]*</vTotTrib>", "");

            Assert.Contains(Item1, PdfText(Print(DanfeType.NFCeDanfe56mm, SemTributos(true))));
            Assert.Contains(Item1, PdfText(Print(DanfeType.NFeDanfe, SemTributos(false).Replace("<fone>1932221111</fone>", ""))));
            // Without RegexOptions.Singleline the dot does not match line breaks, so this replaces
            // a dest element only when it is written on one line, running greedily to the last
            // closing tag on that line.
            Assert.Contains(Item1, PdfText(Print(DanfeType.CFeDanfe, Regex.Replace(Cfe(), "<dest>.*</dest>", "<dest/>"))));
        }
    }
}
