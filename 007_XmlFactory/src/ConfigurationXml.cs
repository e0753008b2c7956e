/*
 * Loads the per-state technical-note flags from the cache into boolean properties that XML
 * generation can read. CheckUsingNTAsync builds one parameter cache key per flag for the given UF,
 * fetches them all in a single call and maps each result back by position. The properties stay
 * false until this method has run, and they keep their previous values when the cache returns
 * nothing, so callers must await it before reading them.
 */
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models.Config;
using System.Linq;
using System.Threading.Tasks;

namespace XmlFactory
{
    public class ConfigurationXml : IConfigurationXml
    {
        private readonly ICache _cache;
        /// <summary>
        /// Only text that bool.TryParse accepts, such as "true" in any letter case, gives true;
        /// null, empty or any other text gives false.
        /// </summary>
        private static bool GetValueFromParam(string value)
        {
            return bool.TryParse(value, out bool valorLido) ? valorLido : false;
        }

        public async Task CheckUsingNTAsync(string uf)
        {
            var paramNT2019KeyCache = CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2019_001(uf));
            var paramNT2021KeyCache = CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2021_004(uf));
            var paramNT2023KeyCache = CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2023_004(uf));
            var paramNT2024KeyCache = CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2024_003(uf));
            var paramNT2025_001KeyCache = CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2025_001(uf));
            var paramNT2025_002 = CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2025_002(uf));
            var paramNT2025_002_v1_20 = CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2025_002_v1_20(uf));
            var paramNT2025_002_v1_30 = CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.UtilizaNT2025_002_v1_30(uf));

            // The order of this array defines the result indexes read below, so a new flag must be
            // added here and at the matching index.
            var keys = new[] {
                paramNT2019KeyCache, paramNT2021KeyCache, paramNT2023KeyCache, paramNT2024KeyCache, paramNT2025_001KeyCache,
                paramNT2025_002, paramNT2025_002_v1_20, paramNT2025_002_v1_30
            };

            // Expects one entry per key, in key order; an individual entry may be null, which the
            // null-conditional reads turn into false.
            var value = await _cache.GetAsAsync<ParametroCacheValue>(keys);
            // An empty result leaves every flag untouched instead of resetting it.
            if (value.Any())
            {
                UtilizaNT2019_001 = GetValueFromParam(value[0]?.Valor);
                UtilizaNT2021_004 = GetValueFromParam(value[1]?.Valor);
                UtilizaNT2023_004 = GetValueFromParam(value[2]?.Valor);
                UtilizaNT2024_003 = GetValueFromParam(value[3]?.Valor);
                UtilizaNT2025_001 = GetValueFromParam(value[4]?.Valor);

                UtilizaNT2025_002 = GetValueFromParam(value[5]?.Valor);

                //Verificando se a NT2025_002 está na versão leiaute Layout 1.2.0
                UtilizaNT2025_002_v1_20 = GetValueFromParam(value[6]?.Valor);

                //Verificando se a NT2025_002 está na versão leiaute Layout 1.3.0
                UtilizaNT2025_002_v1_30 = GetValueFromParam(value[7]?.Valor);
            }
        }

        public ConfigurationXml(ICache cache)
        {
            _cache = cache;
        }
        public bool UtilizaNT2019_001 { get; set; }
        public bool UtilizaNT2021_004 { get; set; }
        public bool UtilizaNT2023_004 { get; set; }
        public bool UtilizaNT2024_003 { get; set; }
        public bool UtilizaNT2025_001 { get; set; }
        public bool UtilizaNT2025_002 { get; set; }
        public bool UtilizaNT2025_002_v1_20 { get; set; }
        public bool UtilizaNT2025_002_v1_30 { get; set; }
    }
}
