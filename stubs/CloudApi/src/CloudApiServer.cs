// Stands in for the vendor's cloud API (a server that can't be had): an ASP.NET Core app on
// 127.0.0.1 serving only the routes the point-of-sale client's jobs call. Its login hands out an
// RSA public key, decrypts the credentials with the private key and accepts only the user it was
// started with; every api/ route wants a token of that login.
//   CloudApi <port> <user> <password> [issuers.json]
// issuers.json is a list of the issuers' data (the client's DadosEmissor shape) the cloud has
// registered (emissores.json beside this project holds the sample issuer of 011_Client/exemplo.sql);
// a document of another CNPJ is refused.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Logging;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public sealed partial class CloudApiServer : IDisposable
    {
        public const string HeaderToken = "AuthorizationToken";
        private static readonly TimeSpan ValidadeToken = TimeSpan.FromMinutes(30);
        private static readonly JsonSerializerSettings SemNulos = new() { NullValueHandling = NullValueHandling.Ignore };

        private readonly WebApplication _app;
        private readonly Nuvem _nuvem;
        private readonly RSA _rsa = RSA.Create(2048);
        private readonly string _usuario;
        private readonly string _senha;
        private readonly ConcurrentDictionary<string, DateTime> _tokens = new();

        private CloudApiServer(int porta, string usuario, string senha, IEnumerable<DadosEmissor> emissores)
        {
            (_usuario, _senha, _nuvem) = (usuario, senha, new Nuvem(emissores));
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{porta}");
            _app = builder.Build();
            _app.Use(ExigeToken);
            _app.MapGet("services/getpublickey", () => Json(new { publicKey = Convert.ToBase64String(_rsa.ExportRSAPublicKey()) }));
            _app.MapPost("auth/authentication", async c => await (await Autentica(c)).ExecuteAsync(c));
            MapNFCe();
            MapNFe();
            MapMid();
            MapNFEntrada();
        }

        /// <summary>Starts the stand-in on 127.0.0.1:porta; disposing it stops it.</summary>
        public static CloudApiServer Start(int porta, string usuario, string senha, params DadosEmissor[] emissores)
        {
            var servidor = new CloudApiServer(porta, usuario, senha, emissores);
            servidor._app.StartAsync().GetAwaiter().GetResult();
            return servidor;
        }

        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Uso: CloudApi <porta> <usuario> <senha> [emissores.json]");
                Environment.Exit(2);
            }

            var emissores = args.Length > 3 ? JsonConvert.DeserializeObject<DadosEmissor[]>(File.ReadAllText(args[3])) : [];
            using var servidor = Start(int.Parse(args[0]), args[1], args[2], emissores);
            Console.WriteLine($"CloudApi em http://127.0.0.1:{args[0]}/ ({emissores.Length} emissor(es)); Ctrl+C encerra.");
            servidor._app.WaitForShutdownAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
            _rsa.Dispose();
            _chaveSoftwareHouse.Dispose();
        }

        /// <summary>
        /// The login payload ({"payload"} or {"AuthenticationPayload"}) holds the credentials
        /// encrypted with the public key (RSA-OAEP-SHA256). A payload that does not decrypt answers
        /// 400; other credentials answer ERRAUT005, in the body and in the status line.
        /// </summary>
        private async Task<IResult> Autentica(HttpContext contexto)
        {
            JObject credenciais;
            try
            {
                var pedido = JObject.Parse(await Corpo(contexto));
                var cifrado = (pedido.GetValue("payload", StringComparison.OrdinalIgnoreCase)
                               ?? pedido.GetValue("AuthenticationPayload", StringComparison.OrdinalIgnoreCase)).ToString();
                credenciais = JObject.Parse(Encoding.UTF8.GetString(_rsa.Decrypt(Convert.FromBase64String(cifrado), RSAEncryptionPadding.OaepSHA256)));
            }
            catch (Exception e) when (e is CryptographicException or FormatException or JsonException or NullReferenceException)
            {
                return Results.BadRequest(new RetornoPadrao { cStat = "400", xMotivo = "Dados de autenticação ilegíveis com a chave pública." });
            }

            var usuario = credenciais.GetValue("userName", StringComparison.OrdinalIgnoreCase)?.ToString();
            if (usuario != _usuario || credenciais.GetValue("password", StringComparison.OrdinalIgnoreCase)?.ToString() != _senha)
                return Recusa(contexto, "ERRAUT005 - Usuario ou senha invalidos");

            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
            var expiracao = DateTime.Now.Add(ValidadeToken);
            _tokens[token] = expiracao;
            return Json(new
            {
                AuthorizationToken = token, UserName = usuario, Expiration = expiracao.ToString("yyyy-MM-ddTHH:mm:ss"),
                SourceAddress = contexto.Connection.RemoteIpAddress?.ToString()
            });
        }

        /// <summary>
        /// api/ routes want a token of this login: none or an unknown one is ERRAUT003, an expired
        /// one ERRAUT004. A route that fails answers the cloud's 999 with the error.
        /// </summary>
        private async Task ExigeToken(HttpContext contexto, Func<Task> proximo)
        {
            if (contexto.Request.Path.StartsWithSegments("/api", StringComparison.OrdinalIgnoreCase))
            {
                var token = contexto.Request.Headers[HeaderToken].ToString();
                if (!_tokens.TryGetValue(token, out var expiracao))
                {
                    await Recusa(contexto, "ERRAUT003 - Token de autorizacao nao encontrado").ExecuteAsync(contexto);
                    return;
                }

                if (expiracao < DateTime.Now)
                {
                    await Recusa(contexto, "ERRAUT004 - Token de autorizacao expirado").ExecuteAsync(contexto);
                    return;
                }
            }

            try
            {
                await proximo();
            }
            catch (Exception e) when (!contexto.Response.HasStarted)
            {
                await Json(RetornoPadrao.AsMotivo999(e)).ExecuteAsync(contexto);
            }
        }

        /// <summary>401 whose status line and body carry the ERRAUT code the client looks for.</summary>
        private static IResult Recusa(HttpContext contexto, string motivo)
        {
            contexto.Response.StatusCode = StatusCodes.Status401Unauthorized;
            contexto.Features.Get<IHttpResponseFeature>().ReasonPhrase = motivo;
            return Json(new RetornoPadrao { cStat = "M0052", xMotivo = motivo }, StatusCodes.Status401Unauthorized);
        }

        private static IResult Json(object valor, int status = StatusCodes.Status200OK) =>
            Results.Content(JsonConvert.SerializeObject(valor, SemNulos), "application/json; charset=utf-8", Encoding.UTF8, status);

        private static async Task<string> Corpo(HttpContext contexto)
        {
            using var leitor = new StreamReader(contexto.Request.Body, Encoding.UTF8);
            return await leitor.ReadToEndAsync();
        }

        private static async Task<T> Corpo<T>(HttpContext contexto) => JsonConvert.DeserializeObject<T>(await Corpo(contexto));

        /// <summary>A form body "=value": the URL-decoded value.</summary>
        private static async Task<string> Formulario(HttpContext contexto) => WebUtility.UrlDecode((await Corpo(contexto)).TrimStart('='));

        /// <summary>A form body carrying JSON compressed as the client's SerializeToJsonZip does.</summary>
        private static async Task<T> FormularioCompactado<T>(HttpContext contexto) =>
            JsonConvert.DeserializeObject<T>((await Formulario(contexto)).DecodeToZIP());

        private void Post<T>(string rota, Func<T, Task<object>> resposta) =>
            _app.MapPost(rota, async c => await Json(await resposta(await Corpo<T>(c))).ExecuteAsync(c));
    }
}
