/*
 * Reads bool from JSON true/false, from numbers (only 1 means true) and from strings holding a
 * bool or an integer; writes plain JSON booleans. Read is overridden, so a null token throws here
 * instead of yielding false, and errors are not wrapped with the base message.
 */
using System;
using System.Text.Json.Serialization;
using System.Text.Json;
using MidaZa.Domain.ExtensionMethods;

namespace MidaZa.Common.Serialization.Json
{
    public class BooleanJsonConverter : BaseJsonConverter<bool>
    {
        private const int TrueNumberValue = 1;

        protected override bool ParseString(string value)
        {
            // Boolean.TryParse ignores case, so "TRUE" is true. "1" gives true, "0" or "2" gives
            // false, "yes" throws, and a blank string gives false.
            if (string.IsNullOrWhiteSpace(value))
                return default;

            if (Boolean.TryParse(value, out bool resultBool))
                return resultBool;

            else if (Int32.TryParse(value, out int resultInt))
                return resultInt == TrueNumberValue;

            throw new JsonException("Não foi possível converter '" + value + "' para boolean");
        }
        protected override bool ReadNumber(ref Utf8JsonReader reader)
        {
            if (reader.TokenType == JsonTokenType.Number)
            {
                // GetInt32 throws for fractional or out-of-range numbers such as 1.5, so those
                // fail instead of becoming false.
                var result = reader.GetInt32();
                return result == TrueNumberValue;
            }
            throw new JsonException("Esperava token do tipo número para boolean");
        }
        protected override void WriteValue(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
        {
            writer.WriteBooleanValue(value);
        }
        
        public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.True:
                    return true;
                case JsonTokenType.False:
                    return false;
                case JsonTokenType.Number:
                    return ReadNumber(ref reader);
                case JsonTokenType.String:
                    var stringValue = reader.GetString();
                    return ParseString(stringValue);
                default:
                    throw new JsonException("Valor inválido para booleano.");
            }
        }
    }

}
