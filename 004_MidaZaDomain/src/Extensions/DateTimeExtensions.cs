using System;
using System.Globalization;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Extensions
{
    /// <summary>
    /// Brazilian time: Brasilia time is the official one; some states keep their own offset.
    /// Brazil has no daylight saving time, so the offsets are fixed.
    /// </summary>
    public static class DateTimeExtensions
    {
        private static readonly TimeSpan OfficialOffset = TimeSpan.FromHours(-3);

        public static CultureInfo GetCultureInfo() => new CultureInfo("pt-BR");

        public static DateTimeOffset ToOfficialBrasilStandardTime(this DateTimeOffset dateTime) =>
            dateTime.ToOffset(OfficialOffset);

        public static DateTimeOffset ToBrasilStateStandardTime(this DateTimeOffset dateTime, string uf) =>
            dateTime.ToOffset(GetStateOffset(uf));

        public static DateTimeOffset ToBrasilStateStandardTime(this DateTimeOffset dateTime, UfCode ufCode) =>
            dateTime.ToBrasilStateStandardTime(ufCode.ToString());

        /// <summary>
        /// The format SEFAZ uses for date and time with offset, e.g. 2024-05-01T10:20:30-03:00.
        /// </summary>
        public static string ToStandardFormat(this DateTimeOffset dateTime) =>
            dateTime.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);

        private static TimeSpan GetStateOffset(string uf)
        {
            switch (uf?.Trim().ToUpperInvariant())
            {
                case "AC":
                    return TimeSpan.FromHours(-5);
                case "AM":
                case "MT":
                case "MS":
                case "RO":
                case "RR":
                    return TimeSpan.FromHours(-4);
                default:
                    return OfficialOffset;
            }
        }
    }
}
