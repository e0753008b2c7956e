/*
 * Thin wrappers over Newtonsoft JsonConvert, using its defaults unless settings are passed, plus a
 * TryDeserializeObject that reports failure instead of throwing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MidaZa.Domain.Helpers
{
    public static class JsonConvertHelper
    {
        public static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        public static object Deserialize(string json, System.Type returnType) => JsonConvert.DeserializeObject(json, returnType);

        public static string Serialize<T>(T value) => JsonConvert.SerializeObject(value);

        public static string Serialize<T>(T value, Formatting formatting) => JsonConvert.SerializeObject(value, formatting);

        public static string Serialize<T>(T value, Formatting formatting, JsonSerializerSettings settings) => JsonConvert.SerializeObject(value, formatting, settings);

        public static bool TryDeserializeObject<T>(string json, out T @object)
        {
            try { @object = JsonConvert.DeserializeObject<T>(json); }
            catch (System.Exception) { @object = default; return false; }
            // Returns false both when parsing throws and when the result equals default(T): the
            // JSON null gives false for a class, and "0" gives false for int even though it
            // parsed.
            return !EqualityComparer<T>.Default.Equals(@object, default(T));
        }
    }
}
