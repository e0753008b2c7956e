/*
 * Selects an XML distribution builder by a note's status and runs it. The first time the class is
 * used, reflection scans the executing assembly for non-interface types implementing the builder
 * interface. It maps each status in their strategy-id attributes to that type. Each build call
 * looks up the context's status, creates a builder and returns its XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;

namespace XmlFactory.Handlers
{
    public class XmlDistribuicaoHandler : IXmlDistribuicaoHandler
    {
        /// <summary>
        /// Built once; an exception here surfaces as a TypeInitializationException on first use of
        /// the class.
        /// </summary>
        private static readonly IDictionary<StatusNota, Type> _strategiesMap = InitializeStrategiesMap();

        private static IDictionary<StatusNota, Type> InitializeStrategiesMap()
        {
            var strategies = new Dictionary<StatusNota, Type>();

            Type[] allTypesInDomain = Assembly.GetExecutingAssembly().GetTypes();

            Type[] allApplicationServices = allTypesInDomain.Where(t => typeof(IXmlDistribuicaoBuilder).IsAssignableFrom(t) && !t.IsInterface).ToArray();

            foreach (Type applicationService in allApplicationServices)
            {
                var statusNotaStrategyIds = applicationService.GetCustomAttributes<StatusNotaStrategyIdAttribute>();

                foreach (var strategyId in statusNotaStrategyIds)
                {
                    if (strategyId != null)
                    {
                        // If two builders claim one status, the whole map is rejected, so each
                        // status maps to at most one builder.
                        if (strategies.ContainsKey(strategyId.Value))
                        {
                            throw new InvalidOperationException
                                (string.Format("{0} can not define more than one builder to {1}", "IXmlDistribuicaoBuilder", strategyId.Value));
                        }

                        strategies.Add(strategyId.Value, applicationService);
                    }
                }
            }

            return strategies;
        }

        public bool TryBuildXmlDistribuicao(IXmlDistribuicaoBuilderContext context, out string xmlDistribuicao)
        {
            // Stays null, and false is returned, when no builder is mapped to the status.
            xmlDistribuicao = null;
            var retorno = _strategiesMap.TryGetValue(context.StatusNota, out var builderType);
            if (retorno)
            {
                // Creates a new instance per call through the parameterless constructor, so no
                // builder instance is shared between calls.
                var builder = (IXmlDistribuicaoBuilder)Activator.CreateInstance(builderType!);
                xmlDistribuicao = builder.BuildXmlDistribuicao(context);
            }
            return retorno;
        }
    }
}
