namespace DanfeGenerator.Models
{
    /// <summary>
    /// Formato da DANFE Resumido ou Normal
    /// </summary>
    public enum Formato
    {
        /// <summary>
        /// Normal is 0 and so is the default when no format is set.
        /// </summary>
        Normal,
        Resumido
    }
}
