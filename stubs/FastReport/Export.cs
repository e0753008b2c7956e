// Stand-in for the FastReport report engine (not available here): the exports. ImageExport draws the
// prepared pages one under the other into a single image with System.Drawing; PDFSimpleExport writes
// them as a plain PDF with the texts as PDF text, lines, frames and the pictures as JPEG. Both draw
// an enabled page watermark's text in light gray across the middle of the page, under its objects.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.Text;

namespace FastReport.Export
{
    public abstract class ExportBase : IDisposable
    {
        /// <summary>The font of a page's watermark (a new one each time: GDI+ objects are not shared between threads).</summary>
        internal static Font WatermarkFont() => new Font("Arial", 60);

        internal abstract void Export(Report report, Stream stream);

        public void Dispose() { }

        /// <summary>Draws one prepared page with the graphics in the page's own unit (96 per inch).</summary>
        internal static void Draw(Graphics g, PreparedPage page)
        {
            using var pen = new Pen(Color.Black, 0.5f);
            // The watermark is drawn level and centred in a fixed 60 pt light-gray Arial.
            // FastReport instead uses the watermark's own font, fill and text rotation, and that
            // rotation defaults to a diagonal.
            if (!string.IsNullOrEmpty(page.Watermark))
            {
                using var font = WatermarkFont();
                using var brush = new SolidBrush(Color.FromArgb(60, Color.Gray));
                g.DrawString(page.Watermark, font, brush, new RectangleF(0, 0, page.Width, page.Height),
                    new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
            foreach (var item in page.Items)
            {
                var b = item.Bounds;
                switch (item.Kind)
                {
                    case PreparedKind.Text:
                        for (int i = 0; i < item.Lines.Count; i++)
                            g.DrawString(item.Lines[i], item.Font, Brushes.Black, LineLeft(item, item.Lines[i]), b.Y + i * TextMeasure.LineHeight(item.Font), StringFormat.GenericTypographic);
                        break;
                    case PreparedKind.Picture:
                        g.DrawImage(item.Image, b);
                        break;
                    case PreparedKind.Line:
                        g.DrawLine(pen, b.Left, b.Top, b.Right, b.Bottom);
                        break;
                    case PreparedKind.Border:
                        foreach (var (x1, y1, x2, y2) in BorderLines(item))
                            g.DrawLine(pen, x1, y1, x2, y2);
                        break;
                }
            }
        }

        internal static float LineLeft(PreparedObject item, string line)
        {
            var free = item.Bounds.Width - TextMeasure.Width(line, item.Font);
            return item.Align switch
            {
                HorzAlign.Center => item.Bounds.X + free / 2,
                HorzAlign.Right => item.Bounds.X + free,
                _ => item.Bounds.X
            };
        }

        /// <summary>The sides named in Border.Lines ("All", or "Left, Top, Right, Bottom").</summary>
        internal static IEnumerable<(float, float, float, float)> BorderLines(PreparedObject item)
        {
            var b = item.Bounds;
            bool Has(string side) => item.Border.Contains("All") || item.Border.Contains(side);
            if (Has("Left")) yield return (b.Left, b.Top, b.Left, b.Bottom);
            if (Has("Right")) yield return (b.Right, b.Top, b.Right, b.Bottom);
            if (Has("Top")) yield return (b.Left, b.Top, b.Right, b.Top);
            if (Has("Bottom")) yield return (b.Left, b.Bottom, b.Right, b.Bottom);
        }
    }
}

namespace FastReport.Export.Image
{
    public enum ImageExportFormat { Bmp, Png, Jpeg, Gif, Tiff, Metafile }

    public class ImageExport : ExportBase
    {
        public ImageExportFormat ImageFormat { get; set; } = ImageExportFormat.Jpeg;
        /// <summary>
        /// SeparateFiles is never read, so every page always goes into one tall image. In
        /// FastReport, setting it to true gives each page its own image.
        /// </summary>
        public bool SeparateFiles { get; set; } = true;
        public int Resolution { get; set; } = 96;

        /// <summary>All pages one under the other in one image at the chosen resolution.</summary>
        internal override void Export(Report report, Stream stream)
        {
            var pages = report.PreparedPages.Pages;
            var scale = Resolution / 96f;
            var width = Math.Max(1, (int)Math.Ceiling(pages.Select(p => p.Width).DefaultIfEmpty(1).Max() * scale));
            var height = Math.Max(1, (int)Math.Ceiling(pages.Sum(p => p.Height) * scale));
            using var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = report.TextQuality == TextQuality.Regular ? TextRenderingHint.SystemDefault : TextRenderingHint.AntiAlias;
                float top = 0;
                foreach (var page in pages)
                {
                    g.ResetTransform();
                    g.ScaleTransform(scale, scale);
                    g.TranslateTransform(0, top);
                    Draw(g, page);
                    top += page.Height;
                }
            }
            bitmap.SetResolution(Resolution, Resolution);
            // Metafile has no case here, so it falls through to JPEG. FastReport writes an EMF
            // metafile for that format.
            bitmap.Save(stream, ImageFormat switch
            {
                ImageExportFormat.Png => System.Drawing.Imaging.ImageFormat.Png,
                ImageExportFormat.Bmp => System.Drawing.Imaging.ImageFormat.Bmp,
                ImageExportFormat.Gif => System.Drawing.Imaging.ImageFormat.Gif,
                ImageExportFormat.Tiff => System.Drawing.Imaging.ImageFormat.Tiff,
                _ => System.Drawing.Imaging.ImageFormat.Jpeg
            });
        }
    }
}

namespace FastReport.Export.PdfSimple
{
    /// <summary>
    /// FastReport's PDFSimpleExport draws each whole page as one picture. This stub writes texts as
    /// Helvetica PDF text through Latin-1, so any character outside Latin-1 comes out as '?'.
    /// </summary>
    public class PDFSimpleExport : ExportBase
    {
        public int JpegQuality { get; set; } = 90;
        public int ImageDpi { get; set; } = 300;

        private const float Pt = 0.75f;

        internal override void Export(Report report, Stream stream)
        {
            var objects = new List<byte[]>();
            int Add(string text, byte[] data = null)
            {
                var head = Encoding.Latin1.GetBytes(text);
                objects.Add(data == null ? head : head.Concat(data).Concat(Encoding.Latin1.GetBytes("\nendstream")).ToArray());
                return objects.Count;
            }
            Add("<< /Type /Catalog /Pages 2 0 R >>");
            Add("");
            Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");
            var kids = new List<int>();
            foreach (var page in report.PreparedPages.Pages)
            {
                var images = new StringBuilder();
                var content = PageContent(page, (image, bounds) =>
                {
                    var jpeg = Jpeg(image, bounds);
                    var id = Add($"<< /Type /XObject /Subtype /Image /Width {jpeg.Item2} /Height {jpeg.Item3} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length {jpeg.Item1.Length} >>\nstream\n", jpeg.Item1);
                    images.Append($"/Im{id} {id} 0 R ");
                    return $"Im{id}";
                });
                var data = Encoding.Latin1.GetBytes(content);
                var contentId = Add($"<< /Length {data.Length} >>\nstream\n", data);
                kids.Add(Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {N(page.Width * Pt)} {N(page.Height * Pt)}] /Contents {contentId} 0 R " +
                    $"/Resources << /Font << /F1 3 0 R /F2 4 0 R >> /XObject << {images}>> >> >>"));
            }
            objects[1] = Encoding.Latin1.GetBytes($"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => k + " 0 R"))}] /Count {kids.Count} >>");

            var output = new MemoryStream();
            void Write(string text) { var bytes = Encoding.Latin1.GetBytes(text); output.Write(bytes, 0, bytes.Length); }
            Write("%PDF-1.4\n");
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                Write($"{i + 1} 0 obj\n");
                output.Write(objects[i], 0, objects[i].Length);
                Write("\nendobj\n");
            }
            var xref = output.Position;
            Write($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                Write($"{offset:D10} 00000 n \n");
            Write($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            output.Position = 0;
            output.CopyTo(stream);
        }

        private static string N(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        private static string PageContent(PreparedPage page, Func<System.Drawing.Image, RectangleF, string> addImage)
        {
            var s = new StringBuilder("0.5 w\n");
            float Y(float y) => (page.Height - y) * Pt;
            if (!string.IsNullOrEmpty(page.Watermark))
            {
                using var font = ExportBase.WatermarkFont();
                var size = font.SizeInPoints;
                var left = (page.Width - TextMeasure.Width(page.Watermark, font)) / 2;
                var baseline = page.Height / 2 + size / Pt * 0.35f;
                s.Append($"0.85 g BT /F1 {N(size)} Tf {N(left * Pt)} {N(Y(baseline))} Td ({Escape(page.Watermark)}) Tj ET 0 g\n");
            }
            foreach (var item in page.Items)
            {
                var b = item.Bounds;
                switch (item.Kind)
                {
                    case PreparedKind.Text:
                        var font = item.Font.Bold ? "F2" : "F1";
                        var size = item.Font.SizeInPoints;
                        for (int i = 0; i < item.Lines.Count; i++)
                        {
                            if (item.Lines[i].Length == 0)
                                continue;
                            var baseline = b.Y + i * TextMeasure.LineHeight(item.Font) + size / Pt * 0.9f;
                            s.Append($"BT /{font} {N(size)} Tf {N(ExportBase.LineLeft(item, item.Lines[i]) * Pt)} {N(Y(baseline))} Td ({Escape(item.Lines[i])}) Tj ET\n");
                        }
                        break;
                    case PreparedKind.Picture:
                        s.Append($"q {N(b.Width * Pt)} 0 0 {N(b.Height * Pt)} {N(b.X * Pt)} {N(Y(b.Bottom))} cm /{addImage(item.Image, b)} Do Q\n");
                        break;
                    case PreparedKind.Line:
                        s.Append($"{N(b.Left * Pt)} {N(Y(b.Top))} m {N(b.Right * Pt)} {N(Y(b.Bottom))} l S\n");
                        break;
                    case PreparedKind.Border:
                        foreach (var (x1, y1, x2, y2) in ExportBase.BorderLines(item))
                            s.Append($"{N(x1 * Pt)} {N(Y(y1))} m {N(x2 * Pt)} {N(Y(y2))} l S\n");
                        break;
                }
            }
            return s.ToString();
        }

        private static string Escape(string text)
        {
            var latin = Encoding.Latin1.GetString(Encoding.Latin1.GetBytes(text));
            return latin.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        /// <summary>The picture at ImageDpi for its printed size, on white, as JPEG of JpegQuality.</summary>
        private (byte[], int, int) Jpeg(System.Drawing.Image image, RectangleF bounds)
        {
            var width = Math.Max(1, (int)(bounds.Width / 96f * ImageDpi));
            var height = Math.Max(1, (int)(bounds.Height / 96f * ImageDpi));
            using var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.DrawImage(image, 0, 0, width, height);
            }
            var encoder = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid);
            using var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)JpegQuality);
            using var output = new MemoryStream();
            bitmap.Save(output, encoder, parameters);
            return (output.ToArray(), width, height);
        }
    }
}
