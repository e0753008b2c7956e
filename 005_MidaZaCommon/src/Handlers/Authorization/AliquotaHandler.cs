/*
 * Adapts AliquotaHandlerBase to the injected IAliquotaHandlerProvider. The overridden readers send
 * key and hash-field reads to the provider, and the public methods wrap base-class routines.
 * Enrichment passes null as the base routine's first argument. Expression filling first loads the
 * default formula hash into an in-memory AliquotaResponse. The emitter-aware calculation check
 * tests the emitter data before the items.
 */
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Config.Aliquota;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Common.Handlers.Authorization
{
    public class AliquotaHandler : AliquotaHandlerBase, IAliquotaHandler
    {
        private readonly IAliquotaHandlerProvider _aliquotaHandlerProvider;

        /// <summary>
        /// Both readers ignore the AliquotaResponse argument and read only by key (and field)
        /// through the provider, so base-class callers get the same value whatever response they
        /// pass.
        /// </summary>
        protected override async Task<T> GetAsAsync<T>(AliquotaResponse data, string key)
        {
            var response = await _aliquotaHandlerProvider.GetAsAsync<T>(key);
            return response;
        }

        protected override async Task<T> GetHashFieldAsync<T>(AliquotaResponse data, string hashKey, string field)
        {
            var response = await _aliquotaHandlerProvider.GetHashFieldAsync<T>(hashKey, field);
            return response;
        }

        public AliquotaHandler(IAliquotaHandlerProvider aliquotaHandlerProvider)
        {
            _aliquotaHandlerProvider = aliquotaHandlerProvider;
        }

        public async Task EnrichAsync(ImpostoSeletivoFormula seletivoFormula, ImpostoIbsCbsFormula ibsCbsFormula, string uf, int codigoIbgeMunicipio)
        {
            await EnrichInternalAsync(null, seletivoFormula, ibsCbsFormula, uf, codigoIbgeMunicipio);
        }

        public async Task FillExpressionsOnClientItemAsync(IItemNFCe itemNFCe)
        {
            var keyValues = await _aliquotaHandlerProvider.GetHashEntriesValuesAsync("formulas:default");
            // The whole default hash becomes a single parameter entry flagged HasMany that carries
            // all its key/value pairs, rather than one entry per formula.
            var foundItem = new AliquotaResponse
            {
                ParametrosCalculoTributario = new List<AliquotaModelResponse>
                {
                    new()
                    {
                        HasMany = true,
                        Key = "formulas:default",
                        KeyValues = keyValues
                    }
                }
            };

            FillExpressionsOnItem(foundItem, itemNFCe);
        }

        public bool HasAnyItemToCalculate(ICollection<IItemNFCe> items)
        {
            return HasAnyItemToCalculateInternal(items);
        }

        public bool HasAnyItemToCalculate(ICollection<IItemNFCe> items, DadosEmissor dadosEmissor)
        {
            // The emitter check runs first and short-circuits: when it fails, false is returned
            // and the items are never inspected.
            if (!HasAnyItemToCalculateInternal(dadosEmissor))
            {
                return false;
            }

            return HasAnyItemToCalculateInternal(items);
        }
    }
}
