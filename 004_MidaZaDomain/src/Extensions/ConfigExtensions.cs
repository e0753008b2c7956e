/*
 * Extension methods on ICache that build keys through CacheKeyNameBuilder and then read, write,
 * test or delete the matching entries. Lookups hand back whatever the cache returns, with
 * GetWsSefazAsync throwing when nothing is found. The Set, Has and Remove methods for one flag
 * build the key the same way, so callers must pass the same notaKey and isSubstituicao to find
 * that flag again. GetParametroCacheValuesAsync fills the dictionary that GetParametroNovoByCode
 * later searches by parameter code.
 */
#region using

using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using MidaZa.Domain.Exceptions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Config;

#endregion

namespace MidaZa.Domain.Extensions
{
    public static class ConfigExtensions
    {
        #region Method

        /// <summary>
        /// Reads the given key as a plain string, with no key building.
        /// </summary>
        public static async Task<string> GetAsStringAsync(
            this ICache cache,
            string key)
            => await cache.GetAsAsync<string>(key);

        public static async Task<bool> GetBlockContingenciaPosInutilizacaoAsync(
            this ICache cache,
            string uf)
        {
            var parametroConfig = ParametroConfig.AsBlockContingenciaPosInutilizacao(uf);
            // A missing entry is replaced by an empty ParametroCacheValue so the parse below still
            // runs; any Valor that bool.TryParse rejects, such as "1" or null, yields false, while
            // "true" or "TRUE" yields true.
            var parametro = await cache.GetParametroNovoAsync(parametroConfig) ?? new ParametroCacheValue();

            if (!bool.TryParse(parametro.Valor, out var blockContingencia))
                blockContingencia = false;

            return blockContingencia;
        }

        public static async Task<Certificado> GetCertificadoAsync(
            this ICache cache,
            string cnpj
        )
        {
            // A blank CNPJ returns null before any key is built or any cache call is made.
            if (string.IsNullOrWhiteSpace(cnpj))
                return null;

            var certificadoKey = CacheKeyNameBuilder.GenerateCertificadoKey(cnpj);
            return await cache.GetAsAsync<Certificado>(certificadoKey);
        }

        public static async Task<ConsumoIndevidoQuantities> GetConsumoIndevidoConsultaProtocoloAsync(this ICache cache, ConsumoIndevidoKey consumoIndevido)
        {
            // Reads the counters written by SetConsumoIndevidoConsultaProtocoloAsync; both use
            // GenerateConsultaProtocoloKey, here with a ConsumoIndevidoKey and there with a
            // ConsumoIndevido.
            var consultaProtocoloKey = CacheKeyNameBuilder.GenerateConsultaProtocoloKey(consumoIndevido);
            return await cache.GetAsAsync<ConsumoIndevidoQuantities>(consultaProtocoloKey);
        }

        public static async Task<DadosEmissor> GetDadosEmissorAsync(
           this ICache cache,
            string cnpj
        )
        {
            // There is no blank check here, so cnpj reaches the key builder as given.
            var dadosEmissorKey = CacheKeyNameBuilder.GenerateDadosEmissorKey(cnpj);
            return await cache.GetAsAsync<DadosEmissor>(dadosEmissorKey);
        }

        public static async Task<DataEmissor> GetDataEmissorAsync(
           this ICache cache,
            string cnpj
        )
        {
            // The key matches the one SetDataEmissorAsync builds from Pessoa.CNPJCPF, so the same
            // CNPJ reads that entry back.
            var emissorKey = CacheKeyNameBuilder.GenerateDataEmissorKey(cnpj);
            return await cache.GetAsAsync<DataEmissor>(emissorKey);
        }

        public static async Task<System.Collections.Generic.Dictionary<string, string>> GetExpressionTaxesAsync(
              this ICache cache,
              System.Collections.Generic.IEnumerable<string> expressionCodes,
              int solucaoId
        )
        {
            // Each code gets its own key from code and solucaoId and is read as the hash field
            // named by the code itself; Select is lazy, so the lookups only start when
            // Task.WhenAll enumerates it, and then they run concurrently.
            System.Collections.Generic.IEnumerable<Task<System.Collections.Generic.KeyValuePair<string, string>>> tasks = expressionCodes.Select(async code =>
            {
                var cacheKey = CacheKeyNameBuilder.GenerateExpressionTaxesKey(code, solucaoId);
                var value = await cache.GetHashFieldAsync(cacheKey, code);
                return new System.Collections.Generic.KeyValuePair<string, string>(code, value);
            });

            // If any lookup fails, awaiting WhenAll rethrows and no dictionary is built.
            var results = await Task.WhenAll(tasks);

            // ToDictionary throws ArgumentException on a repeated code, so expressionCodes must be
            // distinct; a code not in the cache still gets an entry holding whatever
            // GetHashFieldAsync returned.
            return results.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public static async Task<MotivoInativacaoCacheValue> GetMotivoInativacaoAsync(
           this ICache cache,
            int idMotivoInativacao
        )
        {
            var motivoInativacaoKey = CacheKeyNameBuilder.GenerateMotivoInativacaoKey(idMotivoInativacao);
            return await cache.GetAsAsync<MotivoInativacaoCacheValue>(motivoInativacaoKey);
        }

        public static async Task<ParametroCacheValue> GetParametroAntigoAsync(
            this ICache cache,
            ParametroConfigBase parametro)
        {
            // A null config returns null instead of building a key.
            if (parametro is null) return null;

            // The overload of GenerateParametroKey chosen here is the one accepting
            // ParametroConfigBase, fixed at compile time whatever the runtime type.
            var parametroKey = CacheKeyNameBuilder.GenerateParametroKey(parametro);
            return await cache.GetAsAsync<ParametroCacheValue>(parametroKey);
        }

        public static async Task<System.Collections.Generic.IDictionary<object, ParametroCacheValue>> GetParametroCacheValuesAsync(
            this ICache cache,
            params ParametroConfig[] keys)
        {
            // Keys are stored as object, so matching and overwriting depend on ParametroConfig's
            // own Equals and GetHashCode.
            var parametros = new System.Collections.Generic.Dictionary<object, ParametroCacheValue>();
            // Keys are read one after another, not concurrently; null keys are skipped and a
            // repeated key is read again with the later value kept. Example: keys (A, null, A)
            // give one entry for A after two cache reads.
            foreach (var key in keys)
            {
                if (key is null) continue;

                // Whatever GetParametroNovoAsync returns, including null, is stored, so each
                // distinct non-null key gets an entry.
                var value = await cache.GetParametroNovoAsync(key);
                if (parametros.ContainsKey(key))
                    parametros[key] = value;
                else
                    parametros.Add(key, value);
            }

            return parametros;
        }

        public static async Task<ParametroCacheValue> GetParametroNovoAsync(
            this ICache cache,
            ParametroConfig parametro)
        {
            if (parametro is null) return null;

            var parametroKey = CacheKeyNameBuilder.GenerateParametroKey(parametro);
            return await cache.GetAsAsync<ParametroCacheValue>(parametroKey);
        }

        public static ParametroCacheValue GetParametroNovoByCode(
            this System.Collections.Generic.IDictionary<object, ParametroCacheValue> parameters,
            int code)
        {
            // A null dictionary returns null.
            if (parameters is null) return null;

            // Only keys whose runtime type is exactly ParametroConfig are checked, not subclasses;
            // the first match in enumeration order wins, and with no match FirstOrDefault yields a
            // default pair whose Value is null.
            return parameters.FirstOrDefault(o => o.Key.GetType() == typeof(ParametroConfig) && ((ParametroConfig)o.Key).CodigoParametro == code).Value;
        }

        public static async Task<SolucaoCacheValue> GetSolucaoAsync(
           this ICache cache,
            int idSolucao
        )
        {
            var solucaoKey = CacheKeyNameBuilder.GenerateSolucaoKey(idSolucao);
            return await cache.GetAsAsync<SolucaoCacheValue>(solucaoKey);
        }

        public static async Task<Token> GetTokenAsync(
            this ICache cache,
            string cnpj,
            string uf
        )
        {
            // As in GetCertificadoAsync a blank CNPJ returns null; uf goes to the key builder
            // unchecked.
            if (string.IsNullOrWhiteSpace(cnpj))
                return null;

            var tokenKey = CacheKeyNameBuilder.GenerateTokenKey(cnpj, uf);
            return await cache.GetAsAsync<Token>(tokenKey);
        }

        public static async Task<UsuarioCacheValue> GetUsuarioAsync(
           this ICache cache,
            string userName
        )
        {
            var usuarioKey = CacheKeyNameBuilder.GenerateUsuarioKey(userName);
            return await cache.GetAsAsync<UsuarioCacheValue>(usuarioKey);
        }

        public static async Task<WsSefazCacheValue> GetWsSefazAsync(
            this ICache cache,
            WsSefazConfig wsSefaz
        )
        {
            // A null config returns null before any key is built.
            if (wsSefaz is null) return null;

            var wsSefazKey = CacheKeyNameBuilder.GenerateWsSefazKey(wsSefaz);
            var wsSefazCacheValue = await cache.GetAsAsync<WsSefazCacheValue>(wsSefazKey);

            // A missing entry throws KeyNotFoundException whose message is the key that was looked
            // up, instead of returning null.
            return wsSefazCacheValue ?? throw new System.Collections.Generic.KeyNotFoundException(wsSefazKey);
        }

        public static async Task<bool> HasAgendamentoTimeToLiveAsync(
            this ICache cache,
            string notaKey,
            bool isSubstituicao = false)
        {
            // Only the existence of the flag key is tested, not its value; it is found only if
            // SetAgendamentoTimeToLiveAsync used the same notaKey and isSubstituicao and the entry
            // has not expired.
            var agendamentoProcessingKey = CacheKeyNameBuilder.GenerateAgendamentoProcessingKey(notaKey, isSubstituicao);
            return await cache.ExistsAsync(agendamentoProcessingKey);
        }

        public static async Task<bool> HasContingenciaTimeToLiveAsync(
            this ICache cache,
            string notaKey)
        {
            // Tests the flag written by SetContingenciaTimeToLiveAsync for the same notaKey.
            var contingenciaProcessingKey = CacheKeyNameBuilder.GenerateContingenciaProcessingKey(notaKey);
            return await cache.ExistsAsync(contingenciaProcessingKey);
        }

        public static async Task<bool> HasDataConsolidationUploadCancelamentoFlagTimeToLiveAsync(
            this ICache cache,
            string notaKey)
        {
            // Tests the flag written by SetDataConsolidationUploadCancelamentoFlagTimeToLiveAsync
            // for the same notaKey.
            var dataConsolidationUploadCancelamentoKey = CacheKeyNameBuilder.GenerateDataConsolidationUploadCancelamentoKey(notaKey);
            return await cache.ExistsAsync(dataConsolidationUploadCancelamentoKey);
        }

        public static async Task<X509Certificate2> LoadX509Certificate2(
            this ICache cache,
            string cnpj)
        {
            // Every failure below, including a null Certificado when nothing is cached under the
            // key, is rethrown as LoadX509Certificate2Exception; only a blank CNPJ returns null
            // without throwing.
            try
            {
                if (string.IsNullOrWhiteSpace(cnpj))
                    return null;

                var certificadoKey = CacheKeyNameBuilder.GenerateCertificadoKey(cnpj);
                var certificado = await cache.GetAsAsync<Certificado>(certificadoKey);

                // Senha is kept encrypted in the cache; a CriptografiaException from decrypting it
                // gets its own message in the first catch.
                var password = CryptographyHelper.Decrypt(certificado.Senha);
                // MachineKeySet keeps the private key in the machine key store rather than the
                // current user's profile.
                return new X509Certificate2(certificado.Conteudo, password, X509KeyStorageFlags.MachineKeySet);
            }
            catch (CriptografiaException ex)
            {
                throw new LoadX509Certificate2Exception("Unable to handle password value", ex);
            }
            catch (Exception ex)
            {
                throw new LoadX509Certificate2Exception(ex);
            }
        }

        public static async Task<bool> RemoveAgendamentoTimeToLiveAsync(
            this ICache cache,
            string notaKey,
            bool isSubstituicao = false)
        {
            var agendamentoProcessingKey = CacheKeyNameBuilder.GenerateAgendamentoProcessingKey(notaKey, isSubstituicao);
            // The flag is cleared under the same key that SetAgendamentoTimeToLiveAsync and
            // HasAgendamentoTimeToLiveAsync build.
            return await cache.RemoveAsync(agendamentoProcessingKey);
        }

        public static async Task<bool> RemoveContingenciaTimeToLiveAsync(
            this ICache cache,
            string notaKey)
        {
            var contingenciaProcessingKey = CacheKeyNameBuilder.GenerateContingenciaProcessingKey(notaKey);
            return await cache.RemoveAsync(contingenciaProcessingKey);
        }

        public static async Task<bool> SetAgendamentoTimeToLiveAsync(
            this ICache cache,
            string notKey,
            TimeSpan expirationTime,
            bool isSubstituicao = false)
        {
            var agendamentoProcessingKey = CacheKeyNameBuilder.GenerateAgendamentoProcessingKey(notKey, isSubstituicao);
            // The nota key itself is stored as the value; after expirationTime the entry lapses
            // and HasAgendamentoTimeToLiveAsync returns false.
            return await cache.SetAsync(agendamentoProcessingKey, notKey, expirationTime);
        }

        public static async Task SetCertificadoAsync(
            this ICache cache,
            string cnpj,
            Certificado certificado
            )
        {
            var certificadoKey = CacheKeyNameBuilder.GenerateCertificadoKey(cnpj);
            // Stored without an expiration time, unlike the flag entries.
            await cache.SetAsync(certificadoKey, certificado);
        }

        public static async Task SetConsumoIndevidoAsync(
            this ICache cache,
            ConsumoIndevido undueConsumption,
            TimeSpan expirationTime)
        {
            // Mutates the caller's object before saving: a Quantity of 2 becomes 3 both in the
            // cache and on undueConsumption, so each call counts one more try.
            undueConsumption.Quantity++;
            var countingValues = new ConsumoIndevidoQuantities
            {
                Quantity = undueConsumption.Quantity,
                MaxTries = undueConsumption.MaxTries
            };
            // The key is undueConsumption.ToString(), not a CacheKeyNameBuilder key.
            await cache.SetAsync(undueConsumption.ToString(), countingValues, expirationTime);
        }

        public static async Task<bool> SetConsumoIndevidoConsultaProtocoloAsync(this ICache cache, ConsumoIndevido consumoIndevido, TimeSpan expirationTime)
        {
            var consultaProtocoloKey = CacheKeyNameBuilder.GenerateConsultaProtocoloKey(consumoIndevido);
            // Stores ConsumoIndevidoQuantities as given, with no increment, unlike
            // SetConsumoIndevidoAsync.
            return await cache.SetAsync(consultaProtocoloKey, consumoIndevido.ConsumoIndevidoQuantities, expirationTime);
        }

        public static async Task<bool> SetContingenciaTimeToLiveAsync(
            this ICache cache,
            string notaKey,
            TimeSpan expirationTime)
        {
            var contingenciaProcessingKey = CacheKeyNameBuilder.GenerateContingenciaProcessingKey(notaKey);
            // The nota key is stored as the value and expires after expirationTime, which is what
            // HasContingenciaTimeToLiveAsync then observes.
            return await cache.SetAsync(contingenciaProcessingKey, notaKey, expirationTime);
        }

        public static async Task<bool> SetDataConsolidationUploadCancelamentoFlagTimeToLiveAsync(
            this ICache cache,
            string notaKey,
            TimeSpan expirationTime)
        {
            var dataConsolidationUploadCancelamentoKey = CacheKeyNameBuilder.GenerateDataConsolidationUploadCancelamentoKey(notaKey);
            // Same pattern as the contingência flag: the value is the nota key and the entry
            // lapses after expirationTime.
            return await cache.SetAsync(dataConsolidationUploadCancelamentoKey, notaKey, expirationTime);
        }

        public static async Task SetDataEmissorAsync(
            this ICache cache,
            DataEmissor dataEmissor)
        {
            // A null emissor is ignored; a non-null one must have Pessoa set for the key below.
            if (dataEmissor is null)
                return;

            var emissorKey = CacheKeyNameBuilder.GenerateDataEmissorKey(dataEmissor.Pessoa.CNPJCPF);
            await cache.SetAsync(emissorKey, dataEmissor);
        }

        #endregion
    }
}
