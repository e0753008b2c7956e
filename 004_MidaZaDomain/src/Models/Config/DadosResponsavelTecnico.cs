/*
 * Four plain text fields, CNPJ, contact, e-mail and phone, with no validation or formatting.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    [ExcludeFromCodeCoverage]
    public class DadosResponsavelTecnico
    {
        public string CNPJ { get; set; }
        public string Contato { get; set; }
        public string Email { get; set; }
        public string Fone { get; set; }
    }
}
