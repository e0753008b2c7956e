/*
 * Tracks SEFAZ communication health per UF in a shared cache and switches a UF into contingency.
 * RegisterTransactionAsync counts entrances and failures into two hashes keyed by the UF code.
 * OpenCircuitBasedOnTransactionMetricsAsync reads both hashes and compares each UF's failure ratio
 * with a threshold, then either opens that UF's circuit or zeroes its counters. An open circuit is
 * only a cache key stored with the open period, and IsCircuitOpenAsync checks just that the key
 * exists.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;

namespace MidaZa.Common.CircuitBreaker
{
    public class SefazCommunicationCircuitBreaker : ISefazCommunicationCircuitBreaker
    {
        /// <summary>
        /// Prefix of the per-UF open-circuit key; GenerateContingenciaKey appends the SEFAZ UF code
        /// and lowercases the whole key.
        /// </summary>
        private const string _keyContingenciaPrefix = "contingencia-";
        /// <summary>
        /// Names of the two counter hashes, each holding one field per SEFAZ UF code.
        /// </summary>
        private const string _keyMetricEntrance = "nfce-total-transactions";
        private const string _keyMetricFailure = "nfce-total-fail-transactions";
        private readonly ICache _cache;
        private readonly IScoppedLogger _logger;

        public SefazCommunicationCircuitBreaker(ICache cache, IScoppedLogger logger)
        {
            _cache = cache;
            _logger = logger;
        }

        private static string GenerateContingenciaKey(string uf)
        {
            string ufCode = SefazUfEndpointHelper.GetSefazUf(uf);
            return (_keyContingenciaPrefix + ufCode).ToLower();
        }

        /// <summary>
        /// Returns true when failures divided by total reaches maxPercentage; the threshold is
        /// capped at 1 and a total of zero never trips it. Example: with a 0.3 threshold and 20
        /// entrances, 6 failures give 0.3 &gt;= 0.3 and trip it, while 5 give 0.25 and do not. A
        /// threshold of 0 or below trips any UF with traffic.
        /// </summary>
        private static bool IsContingencia(long total, long totalFailure, decimal maxPercentage)
        {
            if (maxPercentage > 1)
            {
                maxPercentage = 1;
            }

            if (total == 0)
            {
                return false;
            }

            decimal porcentagem = (decimal)totalFailure / total;

            // apenas para facilitar leitura: caso seja 50% de max porcentagem, e as falhas sejam maiores ou iguais a 50% do total, será contingencia
            bool isContingencia = porcentagem >= maxPercentage;

            return isContingencia;
        }

        private void LogEvent(string uf, TimeSpan openPeriod)
        {
            string eventName = "sefaz-circuitbreaker-event";
            string ufCode = SefazUfEndpointHelper.GetSefazUf(uf);

            // until is the UTC moment the contingency ends, computed as now plus openPeriod.
            var valueObj = new
            {
                opened = "open",
                until = DateTimeOffset.UtcNow.Add(openPeriod),
                uf = ufCode
            };

            _logger.LogInformation(eventName, valueObj);
        }

        private async Task ResetHashFieldMetrics(string uf)
        {
            string sefazUf = SefazUfEndpointHelper.GetSefazUf(uf);
            await _cache.SetHashFieldAsync(_keyMetricEntrance, sefazUf, "0");
            await _cache.SetHashFieldAsync(_keyMetricFailure, sefazUf, "0");
        }

        public async Task<bool> IsCircuitOpenAsync(string uf)
        {
            string key = GenerateContingenciaKey(uf);
            return await _cache.ExistsAsync(key);
        }

        /// <summary>
        /// The key is written first, then the counters are zeroed so the next evaluation starts
        /// from fresh counts, then the event is logged.
        /// </summary>
        public async Task OpenCircuitAsync(string uf, TimeSpan openPeriod)
        {
            string key = GenerateContingenciaKey(uf);
            await _cache.SetAsync(key, bool.TrueString, openPeriod);
            await ResetHashFieldMetrics(uf);
            LogEvent(uf, openPeriod);
        }

        public async Task OpenCircuitBasedOnTransactionMetricsAsync(TimeSpan openPeriod, decimal maxPercentage)
        {
            var entrances = await _cache.GetHashEntriesAsync(_keyMetricEntrance);
            var failures = await _cache.GetHashEntriesAsync(_keyMetricFailure);

            foreach (var entrance in entrances)
            {
                // A UF with no failure field gets 0 from TryGetValue; UFs present only in the
                // failure hash are never visited or reset by this loop.
                failures.TryGetValue(entrance.Key, out long totalFailures);

                bool isContingencia = IsContingencia(entrance.Value, totalFailures, maxPercentage);
                bool isCircuitOpen = await IsCircuitOpenAsync(entrance.Key);

                // Every visited UF has its counters zeroed: through OpenCircuitAsync when the
                // circuit opens, or by the reset below when it is already open or under the
                // threshold.
                if (isContingencia && !isCircuitOpen)
                {
                    await OpenCircuitAsync(entrance.Key, openPeriod);
                    continue;
                }

                await ResetHashFieldMetrics(entrance.Key);
            }
        }

        public async Task RegisterTransactionAsync(string uf, SefazCommunicationTransaction transaction)
        {
            string sefazUf = SefazUfEndpointHelper.GetSefazUf(uf);

            // Only Entrance and Fail change anything, and each call adds exactly one.
            if (transaction == SefazCommunicationTransaction.Entrance)
            {
                await _cache.IncrementHashEntryAsync(_keyMetricEntrance, sefazUf, 1);
            }

            if (transaction == SefazCommunicationTransaction.Fail)
            {
                await _cache.IncrementHashEntryAsync(_keyMetricFailure, sefazUf, 1);
            }
        }
    }
}
