/*
 * String and object extensions for JSON, zipped JSON and UTF-8 Base64. JSON goes through
 * JsonSerializerHelper, so its rules for nulls and blanks apply here too.
 */
using System;
using System.Text;
using MidaZa.Domain.Extensions;

namespace Client.Common.Helpers
{
    public static class ConversionExtensions
    {
        public static T DeserializeFromJson<T>(this string json) => JsonSerializerHelper.Deserialize<T>(json);

        public static string SerializeToJson(this object value) => JsonSerializerHelper.Serialize(value);

        /// <summary>
        /// JSON compressed as EncodeToZIP does, the way notes and answers are kept in the database.
        /// </summary>
        public static string SerializeToJsonZip(this object value) => JsonSerializerHelper.Serialize(value).EncodeToZIP();

        /// <summary>
        /// Null stays null; the text is UTF-8 encoded first, so "abc" becomes "YWJj".
        /// </summary>
        public static string ToBase64Encode(this string texto) =>
            texto == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(texto));

        /// <summary>
        /// Null or empty is returned unchanged; text that is not Base64 makes Convert throw
        /// FormatException.
        /// </summary>
        public static string ToBase64Decode(this string base64) =>
            string.IsNullOrEmpty(base64) ? base64 : Encoding.UTF8.GetString(Convert.FromBase64String(base64));
    }
}
