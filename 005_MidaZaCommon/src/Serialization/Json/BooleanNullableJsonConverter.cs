/*
 * Nullable counterpart to the bool converter. Read maps true/false tokens directly, and both null
 * tokens and blank strings to null. Numbers are true only when equal to 1, and other strings go
 * through Boolean parsing, then Int32 parsing. Write emits null when there is no value. Read is
 * overridden, so the base class's dispatch and exception wrapping are not used.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Text.Json;
using MidaZa.Domain.ExtensionMethods;


namespace MidaZa.Common.Serialization.Json
{
    [ExcludeFromCodeCoverage]
    public class BooleanNullableJsonConverter : BaseJsonConverter<bool?>
    {
        private const int TrueNumberValue = 1;

        protected override bool? ParseString(string value)
        {
            // " " gives null, "True" gives true, "1" gives true, "-1" gives false, and "abc"
            // throws.
            if (string.IsNullOrWhiteSpace(value))
                return null;

            if (Boolean.TryParse(value, out bool resultBool))
                return resultBool;

            else if (Int32.TryParse(value, out int resultInt))
                return resultInt == TrueNumberValue;

            throw new JsonException("Não foi possível converter '" + value + "' para boolean");
        }
        protected override bool? ReadNumber(ref Utf8JsonReader reader)
        {
            if (reader.TokenType == JsonTokenType.Number)
            {
                // GetInt32 throws for fractional or out-of-range numbers such as 1.5.
                var result = reader.GetInt32();
                return result == TrueNumberValue;
            }
            throw new JsonException("Esperava token do tipo número para boolean");
        }
        [ExcludeFromCodeCoverage]
        protected override void WriteValue(Utf8JsonWriter writer, bool? value, JsonSerializerOptions options)
        {
            if (value.HasValue)
                writer.WriteBooleanValue(value.Value);
            else
                writer.WriteNullValue();
        }
       
        public override bool? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.True:
                    return true;
                case JsonTokenType.False:
                    return false;
                case JsonTokenType.Null:
                    return null;
                case JsonTokenType.Number:
                    return ReadNumber(ref reader);
                case JsonTokenType.String:
                    var stringValue = reader.GetString();
                    if (string.IsNullOrWhiteSpace(stringValue))
                        return null;

                    return ParseString(stringValue);
                // Start and end tokens of objects and arrays, among others, are rejected here.
                default:
                    throw new JsonException("Valor inválido para booleano.");
            }
        }
    }

}
