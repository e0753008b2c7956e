/*
 * Carries only a lowercase cnpj string.
 */
namespace Client.Common.External.Model
{
    public class DadosConsultaRange
    {
        public string cnpj { get; set; }
    }
}
