using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace MidaZa.Domain.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Reads a base64 text of GZip-compressed UTF-8 content back to the text.
        /// </summary>
        public static string DecodeToZIP(this string value)
        {
            if (string.IsNullOrEmpty(value)) return value;

            using var input = new MemoryStream(Convert.FromBase64String(value));
            using var gzip = new GZipStream(input, CompressionMode.Decompress);
            using var reader = new StreamReader(gzip, Encoding.UTF8);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Compresses the UTF-8 text with GZip and gives it as base64; DecodeToZIP reverses it.
        /// </summary>
        public static string EncodeToZIP(this string value)
        {
            if (string.IsNullOrEmpty(value)) return value;

            using var output = new MemoryStream();
            using (var gzip = new GZipStream(output, CompressionLevel.Optimal, true))
            {
                var bytes = Encoding.UTF8.GetBytes(value);
                gzip.Write(bytes, 0, bytes.Length);
            }

            return Convert.ToBase64String(output.ToArray());
        }

        /// <summary>
        /// Keeps the characters from space to '~' and drops the others.
        /// </summary>
        public static string KeepOnlyASCII32to127Chars(this string value)
        {
            if (value is null) return null;

            return new string(value.Where(c => c >= 32 && c <= 127).ToArray());
        }

        public static string RemoveAccents(this string value)
        {
            if (string.IsNullOrEmpty(value)) return value;

            var normalized = value.Normalize(NormalizationForm.FormD);
            var builder = new StringBuilder(normalized.Length);
            foreach (var c in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    builder.Append(c);
            }

            return builder.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Cuts the text to at most maxLength characters; null stays null.
        /// </summary>
        public static string Resize(this string value, int maxLength)
        {
            if (value is null || value.Length <= maxLength) return value;

            return value.Substring(0, maxLength);
        }

        /// <summary>
        /// Parses a member name or its number, ignoring case.
        /// </summary>
        public static T ToEnum<T>(this string value) where T : struct, Enum
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Substring that stops at the end of the text instead of throwing.
        /// </summary>
        public static string TrimmedSubstring(this string value, int startIndex, int length)
        {
            if (value is null || startIndex >= value.Length) return string.Empty;

            return value.Substring(startIndex, Math.Min(length, value.Length - startIndex));
        }
    }
}
