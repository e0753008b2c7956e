/*
 * Answers key and hash-field lookups from an AliquotaResponse already decoded in memory, and
 * decodes the compacted payload into one. Both lookups take the first ParametrosCalculoTributario
 * entry whose Key matches. Simple types are converted with Convert.ChangeType and everything else
 * is deserialized as JSON. When data, the list, the entry or the field is missing, the lookups
 * return default.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Config.Aliquota;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MidaZa.Common.Handlers.Authorization
{
    public class AliquotaHandlerProviderClient : IAliquotaHandlerProviderClient
    {
        /// <summary>
        /// Types converted from text by Convert.ChangeType; double counts as primitive, but
        /// nullable types such as double? do not, so they go through JSON.
        /// </summary>
        private static bool IsSimpleType(Type type)
        {
            return type.IsPrimitive
              || type.IsEnum
              || type == typeof(string)
              || type == typeof(decimal)
              || type == typeof(DateTime)
              || type == typeof(Guid);
        }

        public Task<T> GetAsAsync<T>(AliquotaResponse data, string key)
        {
            var jtoken = data?.ParametrosCalculoTributario?.FirstOrDefault(x => x.Key == key)?.Value;
            if (jtoken == null)
                return Task.FromResult<T>(default);

            var type = typeof(T);
            var isSimpleType = IsSimpleType(type);
            // Simple types are converted from the token's string form, so a value that will not
            // parse throws instead of returning default.
            var result = isSimpleType ? Convert.ChangeType(jtoken.ToString(), type) : JsonConvertHelper.Deserialize<T>(jtoken.ToString());

            return Task.FromResult((T)result);
        }

        public Task<T> GetHashFieldAsync<T>(AliquotaResponse data, string hashKey, string field)
        {
            // Hash-style entries keep their fields in KeyValues, not in the Value used by
            // GetAsAsync.
            var values = data?.ParametrosCalculoTributario?.FirstOrDefault(x => x.Key == hashKey)?.KeyValues;
            if (values != null && values.TryGetValue(field, out var jtoken))
            {
                var type = typeof(T);
                var isSimpleType = IsSimpleType(type);

                var result = isSimpleType ? Convert.ChangeType(jtoken, type) : JsonConvertHelper.Deserialize<T>(jtoken);
                return Task.FromResult((T)result);
            }
            return Task.FromResult<T>(default);
        }

        public AliquotaResponse TransformData(string compactedData)
        {
            // The DecodeToZIP output is deserialized as JSON into AliquotaResponse.
            var uncompressed = compactedData.DecodeToZIP();
            var content = JsonConvertHelper.Deserialize<AliquotaResponse>(uncompressed);
            return content;
        }
    }
}
