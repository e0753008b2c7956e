/*
 * Reads a short from a JSON number or numeric string and writes it as a number, relying on the
 * base Read for dispatch.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Text.Json;
namespace MidaZa.Common.Serialization.Json
{

    public class Int16JsonConverter : BaseJsonConverter<short>
    {
        protected override short ReadNumber(ref Utf8JsonReader reader)
        {
            // GetInt16 throws outside -32768 to 32767 or for fractions.
            return reader.GetInt16();
        }
        protected override short ParseString(string value)
        {
            // Uses the current culture; "40000" overflows and throws.
            return short.Parse(value);
        }
        [ExcludeFromCodeCoverage]
        protected override void WriteValue(Utf8JsonWriter writer, short value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue(value);
        }
    }

}
