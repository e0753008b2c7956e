/*
 * Holds the issuer's address as plain data with no logic of its own. Every field is settable text
 * except the municipality code, which is an int.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// The issuer's address, written in the invoice's enderEmit group.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Endereco
    {
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public int CodigoMunicipio { get; set; }
        public string Complemento { get; set; }
        public string Logradouro { get; set; }
        public string Municipio { get; set; }
        public string Numero { get; set; }
        public string UF { get; set; }
    }
}
