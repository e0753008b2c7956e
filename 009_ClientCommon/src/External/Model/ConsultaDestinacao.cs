/*
 * Carries a single CNPJ string.
 */
namespace Client.Common.External.Model
{
    public class ConsultaDestinacao
    {
        public string CNPJ { get; set; }
    }
}
