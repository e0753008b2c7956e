using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// The issuer's PFX certificate; Senha is encrypted with CryptographyHelper.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Certificado
    {
        public byte[] Conteudo { get; set; }
        public string Senha { get; set; }
    }
}
