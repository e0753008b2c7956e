namespace DanfeGenerator.Models
{
    /// <summary>
    /// Render Report Type
    /// </summary>
    public enum RenderReportFormat
    {
        /// <summary>
        /// Portable Document FOrmat
        /// </summary>
        PDF = 0,

        /// <summary>
        ///  Portable Network Graphics
        /// </summary>
        PNG = 5,
    }
}
