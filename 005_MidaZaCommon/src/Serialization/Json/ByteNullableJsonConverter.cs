/*
 * Nullable byte converter. Numbers and numeric strings become byte values, and the base Read turns
 * null tokens and blank strings into null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace MidaZa.Common.Serialization.Json
{
    public class ByteNullableJsonConverter : BaseJsonConverter<byte?>
    {


        protected override byte? ReadNumber(ref Utf8JsonReader reader)
        {
            // GetByte throws outside 0–255 or for fractions; the base Read wraps the error.
            return reader.GetByte();
        }
        protected override byte? ParseString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            // Uses the current culture; "300" overflows and throws.
            return byte.Parse(value);
        }
        [ExcludeFromCodeCoverage]
        protected override void WriteValue(Utf8JsonWriter writer, byte? value, JsonSerializerOptions options)
        {
            // Writes JSON null when no value is present.
            if (value.HasValue)
                writer.WriteNumberValue(value.Value);
            else
                writer.WriteNullValue();
        }
    }

}
