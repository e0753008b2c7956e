/*
 * Decides whether an issuer (DataEmissor) is in contingency and which TipoContingencia applies,
 * and lets an operator switch contingency on or off. The decision reads three inputs in a fixed
 * order: a cached per-UF parameter, the service status of the issuer's product with Id 2, and a
 * SEFAZ communication circuit breaker keyed by the issuer's UF. SetEmissorToContingenciaAsync
 * writes status 2 or 1 to that same product and saves the issuer back to the cache, which is what
 * the check methods later read.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Response;

namespace MidaZa.Common.Handlers
{
    public class ContingenciaHandler : IContingenciaHandler
    {
        private readonly ICache _cache;
        private readonly ISefazCommunicationCircuitBreaker _circuitBreaker;

        /// <summary>
        /// Reads the cached boolean parameter for the issuer's UF. A missing entry or any text
        /// bool.TryParse rejects counts as allowed, so "False" yields false but "no" yields true.
        /// </summary>
        public async Task<bool> AllowUfContingenciaAsync(DataEmissor dataEmissor)
        {
            string uf = dataEmissor.Pessoa.Endereco.UF;
            
            ParametroConfig paramConfig = ParametroConfig.AsAllowContingenciaUFParameter(uf);
            
            ParametroCacheValue parametroCacheValue = await _cache.GetParametroNovoAsync(paramConfig) ?? new ParametroCacheValue();

            bool result;
            if (!bool.TryParse(parametroCacheValue.Valor, out result))
                result = true;

            return result;
        }

        public async Task<bool> CheckClientIsUnderContingenciaAsync(ICustomData payload, DataEmissor dataEmissor)
        {
            if (dataEmissor == null)
            {
                return false;
            }

            // Status 2 on the product with Id 2 is the value SetEmissorToContingenciaAsync writes
            // when contingency is switched on, so a manual switch is checked before the circuit
            // breaker.
            Produto produto = dataEmissor.Produtos.FirstOrDefault(o => o.Id == 2);

            var contingenciaStatus = produto?.StatusServico == 2;

            if (contingenciaStatus)
            {
                return true;
            }

            string uf = dataEmissor.Pessoa.Endereco.UF;

            bool circuitOpenAsync = await _circuitBreaker.IsCircuitOpenAsync(uf);
            
            if (circuitOpenAsync)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Order matters here. A UF that is not allowed returns ConsultaCadastro even if the
        /// product is switched on or the circuit is open. Otherwise manual status gives Manual, an
        /// open circuit gives Scan, and anything else falls back to ConsultaCadastro.
        /// </summary>
        public async Task<TipoContingencia> CheckContingenciaAsync(ICustomData payload, DataEmissor dataEmissor)
        {
            var ufAutorizada = await AllowUfContingenciaAsync(dataEmissor);
            if (!ufAutorizada)
            {
                return TipoContingencia.ConsultaCadastro;
            }
            
            Produto produto = dataEmissor.Produtos.FirstOrDefault(o => o.Id == 2);

            var contingenciaStatus = produto?.StatusServico == 2;

            if (contingenciaStatus)
            {
                return TipoContingencia.Manual;
            }

            string uf = dataEmissor.Pessoa.Endereco.UF;

            bool circuitOpenAsync = await _circuitBreaker.IsCircuitOpenAsync(uf);
            
            if (circuitOpenAsync)
            {
                return TipoContingencia.Scan;
            }

            return TipoContingencia.ConsultaCadastro;
        }
        
        public async Task<ContingenciaResponse> SetEmissorToContingenciaAsync(string cnpj, bool contingenciaOn)
        {
            DataEmissor dataEmissor = await _cache.GetDataEmissorAsync(cnpj);

            if (dataEmissor == null)
            {
                return ContingenciaResponse.AsDataEmissorNotFoundFailure(cnpj);
            }

            // Produtos may be null here. A null list and a missing product with Id 2 both return
            // the product-missing failure instead of throwing.
            Produto produto = dataEmissor.Produtos?.FirstOrDefault(p => p.Id == 2);
            
            if (produto == null)
            {
                return ContingenciaResponse.AsProductNFCeNotExistsFailure(cnpj);
            }

            if (contingenciaOn)
            {
                produto.StatusServico = 2;
            }
            else
            {
                produto.StatusServico = 1;
            }

            // The whole issuer object is written back, so the status change reaches later
            // GetDataEmissorAsync reads for this CNPJ.
            await _cache.SetDataEmissorAsync(dataEmissor);

            return ContingenciaResponse.AsSuccess(cnpj);
        }
        
        public ContingenciaHandler(
            ICache cache,
            ISefazCommunicationCircuitBreaker circuitBreaker)
        {
            _cache = cache;
            _circuitBreaker = circuitBreaker;
        }
    }
}
