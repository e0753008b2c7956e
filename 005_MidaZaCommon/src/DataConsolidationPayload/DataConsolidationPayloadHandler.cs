/*
 * Picks and runs the strategy that builds a DadosNota for a consolidation context, chosen by the
 * context's StatusNota. When the type is first used, it scans the executing assembly once for
 * non-interface types that implement IDataConsolidationPayloadStrategy. Each
 * StatusNotaStrategyIdAttribute on such a type maps that status to the type. On every call the
 * handler looks up the status, creates a new strategy instance and awaits its ExecuteAsync with
 * the caller's XML and cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MidaZa.Domain;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using System.Threading.Tasks;

namespace MidaZa.Common.DataConsolidationPayload
{
    public class DataConsolidationPayloadHandler : IDataConsolidationPayloadHandler
    {
        /// <summary>
        /// Built once by the static initializer; a duplicate-status exception thrown while building
        /// it surfaces as a TypeInitializationException on first use of the class.
        /// </summary>
        private static readonly IDictionary<StatusNota, Type> _strategiesMap = InitializeStrategiesMap();

        private static IDictionary<StatusNota, Type> InitializeStrategiesMap()
        {
            var startegiesMap = new Dictionary<StatusNota, Type>();
            var types = Assembly.GetExecutingAssembly().GetTypes();


            foreach (var type in types.Where(t => typeof(IDataConsolidationPayloadStrategy).IsAssignableFrom(t) && !t.IsInterface))
            {
                var attributes = type.GetCustomAttributes<StatusNotaStrategyIdAttribute>();
                foreach (var attribute in attributes)
                {
                    if (attribute is not null)
                    {
                        // A status claimed by two attributes, on one type or on two, stops the
                        // whole map from being built instead of letting one silently win.
                        if (startegiesMap.ContainsKey(attribute.Value))
                        {
                            throw new InvalidOperationException($"{nameof(DataConsolidationPayloadHandler)} can not define more than one strategy to {attribute.Value}");
                        }
                        else
                        {
                            startegiesMap.Add(attribute.Value, type);
                        }
                    }
                }
            }

            return startegiesMap;
        }
        public async Task<DadosNota> FillDadosNotaAsync(IDataConsolidationContext context, string xmlDistribuicao, ICache cache)
        {
            // A status with no mapped strategy fails the call rather than returning an empty
            // DadosNota.
            if (!_strategiesMap.TryGetValue(context.StatusNota, out var strategyType))
            {
                throw new InvalidOperationException($"{nameof(DataConsolidationPayloadHandler)} could not find any strategy to {context.StatusNota}");
            }

            // Needs a parameterless constructor; a fresh instance per call means strategies keep
            // no state between calls.
            var strategy = (IDataConsolidationPayloadStrategy)Activator.CreateInstance(strategyType);

            var dadosNota = await strategy.ExecuteAsync(context, xmlDistribuicao, cache);

            return dadosNota;
        }

    }
}
