/*
 * Reads a byte from a JSON number or numeric string and writes it as a number. Token dispatch and
 * exception wrapping come from the base Read.
 */
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.Serialization.Json
{
    public class ByteJsonConverter : BaseJsonConverter<byte>
    {
        protected override byte ReadNumber(ref Utf8JsonReader reader)
        {
            // GetByte throws outside 0–255 or for fractions, e.g. 256 or 1.5.
            return reader.GetByte();
        }
        protected override byte ParseString(string value)
        {
            // Uses the current culture; "256" and "abc" throw.
            return byte.Parse(value);
        }
        [ExcludeFromCodeCoverage]
        protected override void WriteValue(Utf8JsonWriter writer, byte value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue(value);
        }
    }

}
