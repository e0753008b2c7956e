/*
 * Renders a FastReport report into a byte array, as PNG or PDF depending on the format named in
 * DadosDanfe.RenderReportFormat. The instance overload passes fixed defaults to the static one,
 * which does the export into a MemoryStream.
 */
using System.IO;
using DanfeGenerator.Models;
using FastReport;
using FastReport.Export.Image;
using FastReport.Export.PdfSimple;

namespace DanfeGenerator.FastReport
{
    public class DanfeExport
    {
        public byte[] Export(DadosDanfe dadosDanfe, Report report)
        {
            // Defaults are a PDF image DPI of 600, a JPEG quality of 15 and a PNG resolution of
            // 320.
            return Export(dadosDanfe, report, 600, 15, 320);
        }

        /// <summary>
        /// Exports with the given PDF image resolution and JPEG quality and the PNG resolution.
        /// </summary>
        public static byte[] Export(DadosDanfe dadosDanfe, Report report, int imageDpi, int jpegQuality, int resolution)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The format is matched against the enum member names as strings. Any other value
                // skips both exports and returns an empty array.
                if (dadosDanfe.RenderReportFormat == RenderReportFormat.PNG.ToString())
                {
                    using (var imageExport = new ImageExport())
                    {
                        imageExport.ImageFormat = ImageExportFormat.Png;
                        // With SeparateFiles false, every page goes into the one stream instead of
                        // one image per page.
                        imageExport.SeparateFiles = false;
                        imageExport.Resolution = resolution;
                        report.Export(imageExport, stream);
                    }
                }
                else if (dadosDanfe.RenderReportFormat == RenderReportFormat.PDF.ToString())
                {
                    using (var pdf = new PDFSimpleExport())
                    {
                        pdf.JpegQuality = jpegQuality;
                        pdf.ImageDpi = imageDpi;
                        // These set properties on the caller's report object, and the settings
                        // stay on it after the export.
                        report.Compressed = false;
                        report.TextQuality = global::FastReport.TextQuality.Default;
                        report.Export(pdf, stream);
                    }
                }
                return stream.ToArray();
            }
        }
    }
}
