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
            using (MemoryStream stream = new MemoryStream())
            {
                // The format string is compared case-sensitively with the enum name; a value that
                // is neither returns an empty array, not an error.
                if (dadosDanfe.RenderReportFormat == RenderReportFormat.PNG.ToString())
                {
                    using (var imageExport = new ImageExport())
                    {
                        imageExport.ImageFormat = ImageExportFormat.Png;
                        // One combined image for all pages, so callers get a single PNG byte
                        // stream.
                        imageExport.SeparateFiles = false;
                        imageExport.Resolution = 320;
                        report.Export(imageExport, stream);
                    }
                }
                else if (dadosDanfe.RenderReportFormat == RenderReportFormat.PDF.ToString())
                {
                    using (var pdf = new PDFSimpleExport())
                    {
                        pdf.JpegQuality = 15;
                        pdf.ImageDpi = 600;
                        // Compression and text quality are set on the report itself, so they stay
                        // on the report after this export.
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
