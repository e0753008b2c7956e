/*
 * Report render format; None is 0, and PDF and PNG share their values with ExtensaoDanfe.
 */
namespace MidaZa.Domain.Models
{
    public enum RenderReportFormat : int
    {
        None = 0,
        PDF = 1,
        PNG = 2
    }
}
