/*
 * Reads an int from a JSON number or numeric string and writes it as a number, relying on the base
 * Read for dispatch.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace MidaZa.Common.Serialization.Json
{

    public class Int32JsonConverter : BaseJsonConverter<int>
    {
        protected override int ReadNumber(ref Utf8JsonReader reader)
        {
            // GetInt32 throws for fractions such as 2.5 or values beyond the Int32 range.
            return reader.GetInt32();
        }
        protected override int ParseString(string value)
        {
            // Uses the current culture; "3000000000" overflows and throws.
            return int.Parse(value);
        }
        [ExcludeFromCodeCoverage]
        protected override void WriteValue(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue(value);
        }
    }

}
