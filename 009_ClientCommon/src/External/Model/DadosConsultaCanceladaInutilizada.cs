/*
 * Carries only cnpj, whose lowercase name Newtonsoft writes unchanged by default.
 */
namespace Client.Common.External.Model
{
    public class DadosConsultaCanceladaInutilizada
    {
        public string cnpj { get; set; }
    }
}
