/*
 * Repository record for a client installation: network identity (EnderecoIp, HostName,
 * MacAddress), registration and last-connection times, version, authorization user, flags and
 * three pending counters. It is a property bag with no logic, so every rule on these values lives
 * with its callers.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Repository
{
    [ExcludeFromCodeCoverage]
    public class BelvitiaClient
    {
        public DateTime DataCadastro { get; set; }
        /// <summary>
        /// Nullable, so a client that has never connected can hold no value here, while
        /// DataCadastro always holds some DateTime.
        /// </summary>
        public DateTime? DataUltimaConexao { get; set; }
        public string EnderecoIp { get; set; }
        public string HostName { get; set; }
        public long IdCadastro { get; set; }
        public string IdentificacaoDigital { get; set; }
        public string IdentificacaoPdv { get; set; }
        public int IdGpecon { get; set; }
        public Guid IdMidClient { get; set; }
        public bool Inativo { get; set; }
        public string MacAddress { get; set; }
        /// <summary>
        /// This and the next two counters are long values with no range check, so nothing here
        /// stops negative numbers.
        /// </summary>
        public long QuantidadeCFePendente { get; set; }
        public long QuantidadeContigenciaFiscalFlow { get; set; }
        public long QuantidadeProcessoIncompletoRepressado { get; set; }
        public Guid TemporaryIdMidClient { get; set; }
        public bool UserPasswordInvalid { get; set; }
        public string UsuarioAutorizacao { get; set; }
        public string Versao { get; set; }
    }
}
