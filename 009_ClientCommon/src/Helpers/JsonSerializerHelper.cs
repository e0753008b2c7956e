using Newtonsoft.Json;

namespace Client.Common.Helpers
{
    /// <summary>
    /// JSON of the client: nulls are left out when writing, unknown members are ignored when reading.
    /// A blank text reads as the type's default. Both can be called on the value itself.
    /// </summary>
    public static class JsonSerializerHelper
    {
        private static readonly JsonSerializerSettings Settings = new()
        {
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static T Deserialize<T>(this string json) =>
            string.IsNullOrWhiteSpace(json) ? default : JsonConvert.DeserializeObject<T>(json, Settings);

        public static string Serialize<T>(this T value) => JsonConvert.SerializeObject(value, Settings);
    }
}
