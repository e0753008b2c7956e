/*
 * Client-side handler that answers the base class's lookups from an in-memory AliquotaResponse
 * through IAliquotaHandlerProviderClient. EnrichAsync decodes the compacted payload, fills
 * expressions on the item, and then fills its IS and IBS/CBS rates.
 */
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Config.Aliquota;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MidaZa.Common.Handlers.Authorization
{
    public class AliquotaHandlerClient : AliquotaHandlerBase, IAliquotaHandlerClient
    {
        private readonly IAliquotaHandlerProviderClient _aliquotaHandlerProviderClient;

        protected async override Task<T> GetAsAsync<T>(AliquotaResponse data, string key)
        {
            return await _aliquotaHandlerProviderClient.GetAsAsync<T>(data, key);
        }
        protected async override Task<T> GetHashFieldAsync<T>(AliquotaResponse data, string hashKey, string field)
        {
            return await _aliquotaHandlerProviderClient.GetHashFieldAsync<T>(data, hashKey, field);
        }

        public AliquotaHandlerClient(IAliquotaHandlerProviderClient aliquotaHandlerProviderClient)
        {
            _aliquotaHandlerProviderClient = aliquotaHandlerProviderClient;
        }

        /// <summary>
        /// The payload is decoded on every call, so enriching several items decodes it once per
        /// item.
        /// </summary>
        public async Task EnrichAsync(string compactedData, IItemNFCe item, string uf, int codigoIbgeMunicipio)
        {
            var aliquotaModelResponse = _aliquotaHandlerProviderClient.TransformData(compactedData);
            FillExpressionsOnItem(aliquotaModelResponse, item);
            // Expressions are filled before the rates; both steps read the same decoded data.
            await EnrichInternalAsync(aliquotaModelResponse, item.IS, item.IBSCBS, uf, codigoIbgeMunicipio);
        }
        public bool HasAnyItemToCalculate(ICollection<IItemNFCe> items)
        {
            return HasAnyItemToCalculateInternal(items);
        }
        /// <summary>
        /// The issuer flag is checked first, so the items are scanned only when it is set.
        /// </summary>
        public bool HasAnyItemToCalculate(ICollection<IItemNFCe> items, DadosEmissor dadosEmissor)
        {
            if (!HasAnyItemToCalculateInternal(dadosEmissor))
                return false;

            return HasAnyItemToCalculateInternal(items);
        }
    }
}
