/*
 * Nullable double converter. Numbers are read directly, non-blank strings go through
 * DoubleOperations in dot-decimal or comma-decimal form, and null tokens and blank strings become
 * null. Write emits null for a missing value. Read is overridden, so exceptions are not wrapped by
 * the base class.
 */
using MidaZa.Domain.Helpers;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace MidaZa.Common.Serialization.Json
{
    public class DoubleNullableJsonConverter : BaseJsonConverter<double?>
    {
        private readonly DoubleOperations _doubleOperations = new DoubleOperations();

        public override double? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.Number:

                    return ReadNumber(ref reader);
                case JsonTokenType.String:

                    var value = reader.GetString();
                    if (string.IsNullOrWhiteSpace(value))
                        return null;
                    return ParseString(value);
                case JsonTokenType.Null:
                    return null;
                default:
                    throw new JsonException("Valor inválido para double.");
            }
        }

        protected override double? ReadNumber(ref Utf8JsonReader reader)
        {
            return reader.GetDouble();
        }
        protected override double? ParseString(string value)
        {
            // Only the two formats DoubleOperations accepts are allowed; "1e5" throws
            // JsonException.
            return _doubleOperations.TryConvertStringToDouble(value);
        }

        [ExcludeFromCodeCoverage]
        protected override void WriteValue(Utf8JsonWriter writer, double? value, JsonSerializerOptions options)
        {
            if (value.HasValue)
                writer.WriteNumberValue(value.Value);
            else
                writer.WriteNullValue();
        }

    }
}
