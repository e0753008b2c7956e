/*
 * Deserializes JSON into a class type, returning null for null, empty or whitespace input without
 * calling the deserializer.
 */
#region using

using Newtonsoft.Json;

#endregion

namespace MidaZa.Domain.Helpers
{
    public static class PayloadHelper
    {
        public static T JsonAs<T>(string value) where T : class =>
            string.IsNullOrWhiteSpace(value)
                ? (T)default
                : JsonConvertHelper.Deserialize<T>(value);
    }
}
