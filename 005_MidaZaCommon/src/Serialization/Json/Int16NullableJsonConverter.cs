/*
 * Nullable short converter. Numbers and numeric strings become short values, and the base Read
 * turns null tokens and blank strings into null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace MidaZa.Common.Serialization.Json
{
    public class Int16NullableJsonConverter : BaseJsonConverter<short?>
    {


        protected override short? ReadNumber(ref Utf8JsonReader reader)
        {
            // GetInt16 throws outside -32768 to 32767 or for fractions; the base Read wraps it.
            return reader.GetInt16();
        }
        protected override short? ParseString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            // Uses the current culture; "40000" throws.
            return short.Parse(value);
        }
        [ExcludeFromCodeCoverage]
        protected override void WriteValue(Utf8JsonWriter writer, short? value, JsonSerializerOptions options)
        {
            // Writes JSON null when no value is present.
            if (value.HasValue)
                writer.WriteNumberValue(value.Value);
            else
                writer.WriteNullValue();
        }
    }

}
