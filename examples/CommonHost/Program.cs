using System.Text;
using CommonHost;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using MidaZa.Common.Infrastructure;
using MidaZa.Common.Infrastructure.Authorization;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Authentication;
using MidaZa.Domain.Models.Config;
using Newtonsoft.Json.Serialization;

// An ASP.NET Core host on 127.0.0.1 with one endpoint for each piece of MidaZa.Common: the
// Belvitia and JWT token filters, the rate-limit middleware and the output-cache filter. The
// services a caller hands in (cache, settings, logger) are the small ones in Services.cs.
const string BelvitiaTokenKey = "example-key";
const string User = "maria";
var authentication = new AuthenticationConfig { Issuer = "midaza-example", Audience = "midaza-example", Key = "example-signing-key-of-32-bytes!!" };

var cache = new MemoryCache();
await cache.SetAsync("configuracao-autenticacao", authentication);
await cache.SetAsync(CacheKeyNameBuilder.GenerateUsuarioKey(User), new UsuarioCacheValue { NomeUsuario = User });

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5005");
builder.Services.AddSingleton<ICache>(cache);
builder.Services.AddSingleton<IRuntimeAppConfig>(new RuntimeAppConfig { ["belvitia-token:token-key"] = BelvitiaTokenKey });
builder.Services.AddSingleton(typeof(IScoppedLogger<>), typeof(ConsoleLogger<>));
builder.Services.AddDistributedMemoryCache();
builder.Services.AddScoped<BelvitiaTokenAuthorizeFilterAttribute>();
builder.Services.AddScoped<JwtTokenAuthorizeFilterAttribute>();
builder.Services.AddControllers().AddNewtonsoftJson(o => o.SerializerSettings.ContractResolver = new DefaultContractResolver());

var app = builder.Build();
app.UseRouting();
app.UseMiddleware<LimitRequestMiddleware>();
app.MapControllers();

// Tokens valid for one hour, as the issuers would hand them out: the legacy one is DES-encrypted
// "user|...|expiry|address"; the JWT carries Brasilia wall-clock times.
var expiry = DateTime.Now.AddHours(1).ToString(DateTimeExtensions.GetCultureInfo());
var belvitiaToken = Cryptography.DESWithKey(BelvitiaTokenKey).Encrypt($"{User}|example|example|{expiry}|127.0.0.1");
var now = DateTime.SpecifyKind(DateTimeOffset.UtcNow.ToOfficialBrasilStandardTime().DateTime, DateTimeKind.Utc);
var jwt = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
{
    Issuer = authentication.Issuer,
    Audience = authentication.Audience,
    NotBefore = now.AddMinutes(-1),
    Expires = now.AddHours(1),
    Claims = new Dictionary<string, object> { ["UsuarioBelvitiaNome"] = User, ["DispositivoIp"] = "127.0.0.1" },
    SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(authentication.Key)), SecurityAlgorithms.HmacSha256)
});
Console.WriteLine($"Belvitia token: {belvitiaToken}");
Console.WriteLine($"JWT: {jwt}");

app.Run();
