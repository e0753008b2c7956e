/*
 * Checks the authorization handler, the JWT action filter, the communication circuit breaker with
 * contingency selection, the rate-limit middleware and the data-consolidation handler against
 * small in-memory implementations of their dependencies. The nested classes replace the cache,
 * runtime config, scoped logger, host environment, route-key helper and consolidation context, and
 * Emissor builds the emitter record that several tests store or pass in. Each test creates its own
 * MemoryCache, seeds the entries the component reads, then drives the component and asserts on
 * what it returns. Only the constants and the parsed XmlLote are shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.FileProviders;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using MidaZa.Common.CircuitBreaker;
using MidaZa.Common.DataConsolidationPayload;
using MidaZa.Common.Handlers;
using MidaZa.Common.Handlers.Authorization;
using MidaZa.Common.Infrastructure;
using MidaZa.Common.Infrastructure.Authorization;
using MidaZa.Common.Middlewares;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.DataConsolidationPayload;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Authentication;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Same CNPJ for the emitter built by Emissor, the authorization call and the consolidation
        /// context, so lookups keyed by it line up.
        /// </summary>
        private const string Cnpj = "12345678000199";
        /// <summary>
        /// Access key placed in the infNFe Id of XmlLote and in the cancellation event, which the
        /// consolidation tests expect back on the resulting note.
        /// </summary>
        private const string Chave = "35240512345678000199650010000001231000001234";

        /// <summary>
        /// Dictionary-backed ICache: plain values and hashes live in separate dictionaries, so
        /// ExistsAsync and RemoveAsync see plain values only. Expiration arguments are ignored, so
        /// nothing expires during a test.
        /// </summary>
        internal class MemoryCache : ICache
        {
            private readonly Dictionary<string, object> _values = new();
            private readonly Dictionary<string, Dictionary<string, string>> _hashes = new();

            /// <summary>
            /// Creates and stores an empty hash on first access, so even a read of an unknown hash
            /// key leaves an entry behind and later calls share that instance.
            /// </summary>
            private Dictionary<string, string> Hash(string key) =>
                _hashes.TryGetValue(key, out var hash) ? hash : _hashes[key] = new Dictionary<string, string>();

            /// <summary>
            /// An unknown key yields default(T); a stored value of another type makes the cast
            /// throw InvalidCastException.
            /// </summary>
            public Task<T> GetAsAsync<T>(string key) =>
                Task.FromResult(_values.TryGetValue(key, out var value) ? (T)value : default);

            /// <summary>
            /// Resolves each key through the single-key overload; Task.WhenAll keeps the results in
            /// key order.
            /// </summary>
            public async Task<T[]> GetAsAsync<T>(string[] keys) =>
                await Task.WhenAll(keys.Select(GetAsAsync<T>));

            public Task<string> GetHashFieldAsync(string hashKey, string field) =>
                Task.FromResult(Hash(hashKey).GetValueOrDefault(field));

            /// <summary>
            /// The stored string is converted with Convert.ChangeType, so a field holding "5" read
            /// as int gives 5.
            /// </summary>
            public Task<T> GetHashFieldAsync<T>(string hashKey, string field) =>
                Task.FromResult((T)Convert.ChangeType(Hash(hashKey).GetValueOrDefault(field), typeof(T)));

            /// <summary>
            /// Returns a new dictionary, so callers that modify the result leave the stored hash
            /// unchanged.
            /// </summary>
            public Task<IDictionary<string, string>> GetHashEntriesValuesAsync(string hashKey) =>
                Task.FromResult<IDictionary<string, string>>(new Dictionary<string, string>(Hash(hashKey)));

            /// <summary>
            /// Every field of the hash must parse as long, otherwise long.Parse throws
            /// FormatException.
            /// </summary>
            public Task<IDictionary<string, long>> GetHashEntriesAsync(string hashKey) =>
                Task.FromResult<IDictionary<string, long>>(Hash(hashKey).ToDictionary(e => e.Key, e => long.Parse(e.Value)));

            /// <summary>
            /// Overwrites any existing value under the key and always reports success.
            /// </summary>
            public Task<bool> SetAsync<T>(string key, T value, TimeSpan? expiration = null)
            {
                _values[key] = value;
                return Task.FromResult(true);
            }

            public Task<bool> SetHashFieldAsync(string hashKey, string field, string value)
            {
                Hash(hashKey)[field] = value;
                return Task.FromResult(true);
            }

            /// <summary>
            /// A missing field counts from "0": increments of 3 then 2 return 3 then 5. The total
            /// is stored back as text so GetHashEntriesAsync can parse it.
            /// </summary>
            public Task<long> IncrementHashEntryAsync(string hashKey, string field, long value)
            {
                var total = long.Parse(Hash(hashKey).GetValueOrDefault(field, "0")) + value;
                Hash(hashKey)[field] = total.ToString();
                return Task.FromResult(total);
            }

            public Task<bool> ExistsAsync(string key) => Task.FromResult(_values.ContainsKey(key));

            public Task<bool> RemoveAsync(string key) => Task.FromResult(_values.Remove(key));
        }

        /// <summary>
        /// Runtime config backed by its own dictionary with composite keys "configId:key". The
        /// entry set in the authorization test answers configId "belvitia-token" with key
        /// "token-key". GetValueAsync ignores the entries and always returns the default given.
        /// </summary>
        private class Config : Dictionary<string, string>, IRuntimeAppConfig
        {
            public Task<string> GetStringValueAsync(string configId, string key, string defaultValue) =>
                Task.FromResult(this.GetValueOrDefault($"{configId}:{key}", defaultValue));

            public Task<T> GetValueAsync<T>(string configId, string key, T defaultValue) => Task.FromResult(defaultValue);
        }

        /// <summary>
        /// Records event names and exception messages in Entries instead of writing anywhere.
        /// </summary>
        private class Logger<T> : IScoppedLogger<T>
        {
            public List<string> Entries { get; } = new();
            public IDisposable BeginScope(string scopeId) => null;
            public void LogError(Exception ex) => Entries.Add(ex.Message);
            public void LogInformation(string eventName, object data) => Entries.Add(eventName);
            public void LogTrace(string eventName, object data) => Entries.Add(eventName);
        }

        /// <summary>
        /// Only EnvironmentName is set by the tests; the authorization theory uses it to run the
        /// same check as "Production" and as "Local".
        /// </summary>
        private class Env : IWebHostEnvironment
        {
            public string EnvironmentName { get; set; }
            public string ApplicationName { get; set; }
            public string WebRootPath { get; set; }
            public IFileProvider WebRootFileProvider { get; set; }
            public string ContentRootPath { get; set; }
            public IFileProvider ContentRootFileProvider { get; set; }
        }

        /// <summary>
        /// Route key is the "client" request header, so the rate-limit test counts callers "a" and
        /// "b" separately.
        /// </summary>
        private class HeaderRouteKey : IRouteKeyRecoverHelper
        {
            public Task<string> GetRouteKey(HttpContext httpContext) =>
                Task.FromResult(httpContext.Request.Headers["client"].ToString());
        }

        /// <summary>
        /// Plain property bag; each consolidation test fills only the properties its path reads.
        /// </summary>
        private class ConsolidationContext : IDataConsolidationContext
        {
            public SefazAction Action { get; set; }
            public string Chave { get; set; }
            public string Cnpj { get; set; }
            public string Email { get; set; }
            public INotaFromRepository Nota { get; set; }
            public long NumeroNota { get; set; }
            public string Serie { get; set; }
            public DateTimeOffset StartProcessTime { get; set; }
            public StatusNota StatusNota { get; set; }
            public string XmlDistribuicao { get; set; }
            public XDocument XmlLote { get; set; }
            public XDocument XmlLoteCancelamento { get; set; }
            public XDocument XmlSefazResponse { get; set; }
            public XDocument XmlSefazResponseCancelamento { get; set; }
        }

        /// <summary>
        /// Emitter with the shared CNPJ, state SP, the given economic group and one product with Id
        /// 2 whose StatusServico the contingency test switches between 1 and 2.
        /// </summary>
        private static DataEmissor Emissor(int? grupo, int statusServico = 1) => new()
        {
            Pessoa = new Pessoa { CNPJCPF = Cnpj, Endereco = new Endereco { UF = "SP" } },
            GrupoEconomico = new GrupoEconomico { IdGrpEcon = grupo },
            Produtos = new List<Produto> { new() { Id = 2, StatusServico = statusServico } }
        };

        /// <summary>
        /// Expected outcomes: a token valid for another hour whose user shares group 7 with the
        /// emitter passes. An hour-old expiry is refused with a reason starting "ERRAUT004". A user
        /// missing from the cache or in group 8 is refused with "O CNPJ não…". Under "Local", an
        /// expired token with no cached user still passes.
        /// </summary>
        [Theory]
        [InlineData("Production", 1, 7, null)]
        [InlineData("Production", -1, 7, "ERRAUT004")]
        [InlineData("Production", 1, null, "O CNPJ não")]
        [InlineData("Production", 1, 8, "O CNPJ não")]
        [InlineData("Local", -1, null, null)]
        public async Task BelvitiaAuthorization_ChecksExpiryUserAndEconomicGroup(string environment, int hoursToExpire, int? userGroup, string refusal)
        {
            var cache = new MemoryCache();
            var config = new Config { ["belvitia-token:token-key"] = "chave-01" };
            // The emitter's group 7 is what the user's cached groups are compared with.
            await cache.SetDataEmissorAsync(Emissor(7));
            if (userGroup != null)
                await cache.SetAsync(CacheKeyNameBuilder.GenerateUsuarioKey("maria"), new UsuarioCacheValue { GrupoEcon = new[] { new GrupoEcon { Id = userGroup.Value } } });
            var expiry = DateTime.Now.AddHours(hoursToExpire).ToString(DateTimeExtensions.GetCultureInfo());
            // Pipe-separated fields, with the user name, the expiry and the same IP later passed
            // to AuthorizeAsync, encrypted with the key the Config serves. With hoursToExpire -1
            // the expiry lies an hour in the past.
            var token = Cryptography.DESWithKey("chave-01").Encrypt($"maria|1|2|{expiry}|10.0.0.1");

            var handler = new BelvitiaAuthorizationHandler(config, new Logger<object>(), cache, new Env { EnvironmentName = environment });
            var response = await handler.AuthorizeAsync(token, "10.0.0.1", Cnpj);

            Assert.Equal(refusal != null, response.HasFailure);
            // Compares only the first refusal.Length characters of xMotivo. On accepted rows
            // refusal is null and the null-conditional skips the slice entirely, so refusal.Length
            // is never read; the assertion then needs Data not to be a RetornoPadrao.
            Assert.Equal(refusal, (response.Data as RetornoPadrao)?.xMotivo[..refusal.Length]);
        }

        [Fact]
        public async Task JwtFilter_RefusesMissingTokenWith401AndLetsSignedTokenThrough()
        {
            var cache = new MemoryCache();
            // Key long enough for HmacSha256 signing. Issuer, audience and key are reused below to
            // sign the token, so it matches the cached config.
            var authConfig = new AuthenticationConfig { Key = "chave-de-teste-com-mais-de-32-bytes!", Issuer = "midaza", Audience = "api" };
            await cache.SetAsync("configuracao-autenticacao", authConfig);
            // An entry must exist for the user named in the token's UsuarioBelvitiaNome claim.
            await cache.SetAsync(CacheKeyNameBuilder.GenerateUsuarioKey("maria"), new UsuarioCacheValue());
            var filter = new JwtTokenAuthorizeFilterAttribute(new Logger<JwtTokenAuthorizeFilterAttribute>(), new Config(), new Env { EnvironmentName = "Production" }, cache);
            // The validity window is built around the Brasilia-standard clock value relabelled as
            // UTC. NotBefore a minute back and Expires an hour ahead keep the check time inside
            // it.
            var now = DateTime.SpecifyKind(DateTimeOffset.UtcNow.ToOfficialBrasilStandardTime().DateTime, DateTimeKind.Utc);
            var jwt = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Issuer = authConfig.Issuer,
                Audience = authConfig.Audience,
                NotBefore = now.AddMinutes(-1),
                Expires = now.AddHours(1),
                Claims = new Dictionary<string, object> { ["UsuarioBelvitiaNome"] = "maria", ["DispositivoIp"] = "10.0.0.1" },
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(authConfig.Key)), SecurityAlgorithms.HmacSha256)
            });

            // Builds a fresh context per call with X-Forwarded-For equal to the DispositivoIp
            // claim. The next delegate flips ran, so the test sees whether the filter passed
            // control on or set context.Result instead.
            async Task<(IActionResult Result, bool Ran)> RunAsync(string token)
            {
                var http = new DefaultHttpContext();
                http.Request.Headers["X-Forwarded-For"] = "10.0.0.1";
                // A null token leaves the header absent rather than empty.
                if (token != null) http.Request.Headers["AuthorizationToken"] = token;
                var context = new ActionExecutingContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), new List<IFilterMetadata>(), new Dictionary<string, object>(), null);
                var ran = false;
                await filter.OnActionExecutionAsync(context, () => { ran = true; return Task.FromResult<ActionExecutedContext>(null); });
                return (context.Result, ran);
            }

            var refused = await RunAsync(null);
            // The refusal must be an ObjectResult carrying 401, and the action must not run.
            Assert.Equal(StatusCodes.Status401Unauthorized, ((ObjectResult)refused.Result).StatusCode);
            Assert.False(refused.Ran);
            Assert.True((await RunAsync(jwt)).Ran);
        }

        [Fact]
        public async Task CircuitBreaker_OpensAboveFailureRatioAndContingencyFollowsIt()
        {
            var cache = new MemoryCache();
            var breaker = new SefazCommunicationCircuitBreaker(cache, new Logger<object>());
            var contingencia = new ContingenciaHandler(cache, breaker);
            // Four entrances per state, then three SP failures and one MG failure: SP fails 3/4 =
            // 0.75 and MG 1/4 = 0.25 of its transactions.
            foreach (var uf in new[] { "SP", "SP", "SP", "SP", "MG", "MG", "MG", "MG" })
                await breaker.RegisterTransactionAsync(uf, SefazCommunicationTransaction.Entrance);
            foreach (var uf in new[] { "SP", "SP", "SP", "MG" })
                await breaker.RegisterTransactionAsync(uf, SefazCommunicationTransaction.Fail);

            // Before any circuit is opened, an emitter with no group gets ConsultaCadastro.
            Assert.Equal(TipoContingencia.ConsultaCadastro, await contingencia.CheckContingenciaAsync(null, Emissor(null)));
            // With a five-minute window and threshold 0.5, only SP (0.75) is above the ratio,
            // which the next two asserts check.
            await breaker.OpenCircuitBasedOnTransactionMetricsAsync(TimeSpan.FromMinutes(5), 0.5m);

            Assert.True(await breaker.IsCircuitOpenAsync("SP"));
            Assert.False(await breaker.IsCircuitOpenAsync("MG"));
            // With SP open, product status 1 gives Scan and status 2 gives Manual; setting SP's
            // allow-contingency parameter to "false" brings status 2 back to ConsultaCadastro
            // despite the open circuit.
            Assert.Equal(TipoContingencia.Scan, await contingencia.CheckContingenciaAsync(null, Emissor(null)));
            Assert.Equal(TipoContingencia.Manual, await contingencia.CheckContingenciaAsync(null, Emissor(null, statusServico: 2)));
            await cache.SetAsync(CacheKeyNameBuilder.GenerateParametroKey(ParametroConfig.AsAllowContingenciaUFParameter("SP")), new ParametroCacheValue { Valor = "false" });
            Assert.Equal(TipoContingencia.ConsultaCadastro, await contingencia.CheckContingenciaAsync(null, Emissor(null, statusServico: 2)));
        }

        [Fact]
        public async Task RateLimit_Answers429PastTheLimitPerRouteKey()
        {
            // Two requests per window of 60 per route key, with the key read by HeaderRouteKey.
            var limit = new LimitRequestAttribute { MaxNumberOfRequest = 2, MaxTimeWindowRequest = 60, RouteKeyRecoverHelperType = typeof(HeaderRouteKey) };
            // The next delegate does nothing, so an admitted request keeps the default status 200;
            // the same cache holds the counters across calls.
            var middleware = new LimitRequestDinamicMiddlewareBase(_ => Task.CompletedTask, new MemoryCache(), new Logger<object>(), new Config(), "limit-request");

            async Task<HttpResponse> CallAsync(string client)
            {
                var http = new DefaultHttpContext();
                http.Request.Path = "/notas";
                http.Request.Headers["client"] = client;
                // Carries the limit attribute to the middleware as endpoint metadata.
                http.SetEndpoint(new Endpoint(null, new EndpointMetadataCollection(limit), "notas"));
                await middleware.InvokeAsync(http);
                return http.Response;
            }

            // Remaining counts down 1 then 0; the third call from "a" gets 429 without the header,
            // while "b" has its own counter and is admitted.
            Assert.Equal("1", (await CallAsync("a")).Headers["x-rate-limit-remaining"].ToString());
            Assert.Equal("0", (await CallAsync("a")).Headers["x-rate-limit-remaining"].ToString());
            var refused = await CallAsync("a");
            Assert.Equal(StatusCodes.Status429TooManyRequests, refused.StatusCode);
            Assert.False(refused.Headers.ContainsKey("x-rate-limit-remaining"));
            Assert.Equal(StatusCodes.Status200OK, (await CallAsync("b")).StatusCode);
        }

        /// <summary>
        /// Shared lot whose infNFe Id embeds Chave and which contains a Signature element, which
        /// the first consolidation test expects to be stripped from XmlRecebido.
        /// </summary>
        private static readonly XDocument XmlLote = XDocument.Parse($"<enviNFe versao=\"4.00\"><NFe><infNFe Id=\"NFe{Chave}\"><ide><tpAmb>2</tpAmb>" +
            "<tpEmis>1</tpEmis><dhEmi>2024-05-10T10:00:00-03:00</dhEmi></ide></infNFe><Signature /></NFe></enviNFe>");

        [Fact]
        public async Task DataConsolidation_PicksTheStrategyOfTheStatus()
        {
            var xmlLote = XmlLote;
            // The batch carries cStat 104 while its infProt carries 539; the test expects the
            // note's CodStatus to come from infProt.
            var resposta = XDocument.Parse("<retEnviNFe versao=\"4.00\"><cStat>104</cStat><protNFe><infProt><cStat>539</cStat>" +
                "<xMotivo>Rejeicao: Duplicidade de NF-e</xMotivo></infProt></protNFe></retEnviNFe>");
            var context = new ConsolidationContext { Cnpj = Cnpj, NumeroNota = 123, StartProcessTime = DateTimeOffset.Now, Serie = "1", StatusNota = StatusNota.Rejeitado, XmlLote = xmlLote, XmlSefazResponse = resposta };
            var handler = new DataConsolidationPayloadHandler();

            var nota = (Nfc)(await handler.FillDadosNotaAsync(context, null, new MemoryCache())).Nota;

            Assert.Equal("539", nota.CodStatus);
            Assert.Equal(Chave, nota.ChaveAcessoRecebida);
            Assert.Equal((byte)StatusNota.Rejeitado, nota.StatusNota);
            Assert.DoesNotContain("Signature", nota.XmlRecebido);
            // A rejected note is expected to get no lot entries.
            Assert.Empty(nota.NotaLotes);
            // The test expects no strategy for Recebida here: the same call must throw
            // InvalidOperationException.
            context.StatusNota = StatusNota.Recebida;
            await Assert.ThrowsAsync<InvalidOperationException>(() => handler.FillDadosNotaAsync(context, null, new MemoryCache()));
        }

        [Fact]
        public async Task DataConsolidation_CancellationTakesTheStateFromTheEventId()
        {
            var cache = new MemoryCache();
            // Service entry for SP, homologation, NFC-e cancellation events, version 1.00, with
            // GrupoServico 4. The test expects the event's state, taken from the event Id, to
            // resolve to this entry.
            var wsSefaz = new WsSefazConfig { Enviroment = SefazEnvironment.Homologacao, Produto = TipoProduto.NFCe, SefazActionType = SefazAction.EventosCancelamento, UF = "SP", Version = "1.00" };
            await cache.SetAsync(CacheKeyNameBuilder.GenerateWsSefazKey(wsSefaz), new WsSefazCacheValue { GrupoServico = 4 });
            var context = new ConsolidationContext
            {
                Action = SefazAction.EventosCancelamento, StatusNota = StatusNota.Cancelamento, StartProcessTime = DateTimeOffset.Now, XmlLote = XmlLote,
                XmlLoteCancelamento = XDocument.Parse($"<envEvento versao=\"1.00\"><idLote>7</idLote><evento><infEvento Id=\"ID110111{Chave}01\"><chNFe>{Chave}</chNFe></infEvento></evento></envEvento>"),
                XmlSefazResponseCancelamento = XDocument.Parse("<retEnvEvento><retEvento><infEvento><cStat>135</cStat><xMotivo>Evento registrado</xMotivo>" +
                    "<nProt>135240000000002</nProt><dhRegEvento>2024-05-10T11:00:00-03:00</dhRegEvento></infEvento></retEvento></retEnvEvento>"),
                XmlSefazResponse = XDocument.Parse("<retEnviNFe><protNFe><infProt><nProt>135240000000001</nProt><dhRecbto>2024-05-10T10:00:05-03:00</dhRecbto></infProt></protNFe></retEnviNFe>")
            };

            var nota = (Nfc)(await new DataConsolidationPayloadHandler().FillDadosNotaAsync(context, null, cache)).Nota;

            // Status and cancellation protocol come from the cancellation response, not from the
            // nProt of the authorization response.
            Assert.Equal(("135", "135240000000002"), (nota.CodStatus, nota.ProtocoloCancela));
            // Exactly one event is expected, carrying the state and the service group found in the
            // cache.
            Assert.Equal(("SP", 4), (nota.NotaEventos.Single().UF, nota.NotaEventos.Single().GrupoServico));
        }
    }
}
