/*
 * Four GET endpoints under notas answer fixed bodies once the piece attached to each lets the
 * request through: the Belvitia or JWT token filter, the per-action rate limit, or the output
 * cache. The cached route binds its route value into ConsultaNota, which resolves the cache key,
 * and answers a ConsultaResposta stamped with the time it was built.
 */
using Microsoft.AspNetCore.Mvc;
using MidaZa.Common.Infrastructure;
using MidaZa.Common.Infrastructure.Authorization;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;

namespace CommonHost
{
    [ApiController]
    [Route("notas")]
    public class NotasController : ControllerBase
    {
        /// <summary>
        /// ServiceFilter takes the filter from the container, so each filter type used here must
        /// stay registered there; Program adds both as scoped.
        /// </summary>
        [HttpGet("belvitia")]
        [ServiceFilter(typeof(BelvitiaTokenAuthorizeFilterAttribute))]
        public IActionResult Belvitia() => Ok(new RetornoPadrao { cStat = "100", xMotivo = "Autorizado (token Belvitia)" });

        [HttpGet("jwt")]
        [ServiceFilter(typeof(JwtTokenAuthorizeFilterAttribute))]
        public IActionResult Jwt() => Ok(new RetornoPadrao { cStat = "100", xMotivo = "Autorizado (JWT)" });

        [HttpGet("limitada")]
        [LimitRequest(MaxNumberOfRequest = 3, MaxTimeWindowRequest = 60)]
        public IActionResult Limitada() => Ok(new RetornoPadrao { cStat = "100", xMotivo = "Dentro do limite" });

        [HttpGet("consulta/{chave}")]
        [HttpOutputCache]
        public IActionResult Consulta([FromRoute] ConsultaNota consulta) =>
            Ok(new ConsultaResposta { Chave = consulta.Chave, ConsultadaEm = DateTimeOffset.Now, IsCacheable = true });
    }

    public class ConsultaNota : IOutputCacheKeyResolver
    {
        public string Chave { get; set; }

        /// <summary>
        /// The route's chave is given back unchanged, and nothing else from the request goes into
        /// what this object resolves.
        /// </summary>
        public string Resolve() => Chave;
    }

    public class ConsultaResposta : IOutputCacheContent
    {
        public string Chave { get; set; }
        public DateTimeOffset ConsultadaEm { get; set; }
        public string CustomTimeToLiveIdentifier { get; set; }
        public bool IsCacheable { get; set; }
    }
}
