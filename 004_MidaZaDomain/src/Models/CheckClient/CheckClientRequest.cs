/*
 * Client check-in payload deriving from RequestBase: host and network identification strings,
 * digital and PDV identifiers, authorizing user, version and three pending-work counters.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.CheckClient
{
    [ExcludeFromCodeCoverage]
    public class CheckClientRequest : RequestBase
    {
        public string EnderecoIp { get; set; }
        public string HostName { get; set; }
        public string IdentificacaoDigital { get; set; }
        public string IdentificacaoPdv { get; set; }

        public string MacAddress { get; set; }
        /// <summary>
        /// The three counters are long and read 0 when not sent.
        /// </summary>
        public long QuantidadeCfePendente { get; set; }
        public long QuantidadeContingenciaOffline { get; set; }

        public long QuantidadeProcessoIncompletoRepresado { get; set; }

        public string UsuarioAutorizacao { get; set; }
        public string Versao { get; set; }
    }
}
