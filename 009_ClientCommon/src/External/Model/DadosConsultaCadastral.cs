/*
 * Carries one string, CNPJSolicitante.
 */
namespace Client.Common.External.Model
{
    public class DadosConsultaCadastral
    {
        public string CNPJSolicitante { get; set; }
    }
}
