/*
 * Base class for the System.Text.Json converters here. Read sends number tokens to ReadNumber and
 * non-blank strings to ParseString, returns default(T) for null tokens and blank strings, and
 * wraps any failure in a JsonException naming T. Write emits JSON null for a null value and
 * otherwise calls WriteValue. Subclasses that override Read bypass this dispatch and the wrapping.
 */
using System;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace MidaZa.Common.Serialization.Json
{
    public abstract class BaseJsonConverter<T> : JsonConverter<T>
    {
        public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            try {
                if (reader.TokenType is JsonTokenType.Number)
                    return ReadNumber(ref reader);
                else if (reader.TokenType is JsonTokenType.String)
                {
                    string value = reader.GetString();
                    if (string.IsNullOrWhiteSpace(value))
                        return default(T);
                    return ParseString(value);
                }
                else if(reader.TokenType is JsonTokenType.Null)
                    return default(T);

                // Other token types end up here. The catch below rewraps this exception, so
                // callers see the outer message with the detail as the inner exception.
                throw new JsonException($"Não foi possível converter o valor '{reader.GetString()}' para o tipo {typeof(T)}.");

            }
            catch (Exception ex) {
                throw new JsonException("Erro ao tentar desserializar valor para o tipo " + typeof(T).Name + ": " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Called by the base Read only when the token is a number.
        /// </summary>
        protected abstract T ReadNumber(ref Utf8JsonReader reader);
        /// <summary>
        /// Called by the base Read only with strings that are not blank.
        /// </summary>
        protected abstract T ParseString(string value);

        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            if(value is null)
            {
                writer.WriteNullValue();
                return;
            }
            WriteValue(writer, value, options);

        }
        protected abstract void WriteValue(Utf8JsonWriter writer, T value, JsonSerializerOptions options);
    }

}
