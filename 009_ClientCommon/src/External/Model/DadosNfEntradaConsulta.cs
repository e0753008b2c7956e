/*
 * Carries a single string, cnpjEmissor.
 */
namespace Client.Common.External.Model
{
    public class DadosNfEntradaConsulta
    {
        public string cnpjEmissor { get; set; }
    }
}
