namespace DanfeGenerator.Models
{
    /// <summary>
    ///  Danfe Image Format types.
    /// </summary>
    public enum ExtensaoDanfe
    {
        /// <summary>
        /// Values start at 1, so a default of 0 matches neither format.
        /// </summary>
        pdf = 1,
        png = 2
    }
}
