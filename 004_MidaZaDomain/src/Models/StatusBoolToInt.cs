namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Integer forms of false and true, 0 and 1, as constants that are compiled into callers.
    /// </summary>
    public static class StatusBoolToInt
    {
        public const int False = 0;
        public const int True = 1;
    }
}
