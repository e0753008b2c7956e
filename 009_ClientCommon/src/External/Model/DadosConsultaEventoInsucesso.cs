/*
 * Carries a status code, its description and a bool error flag.
 */
namespace Client.Common.External.Model
{
    public class DadosConsultaEventoInsucesso
    {
        public string CodStatus { get; set; }

        public string DescrStatus { get; set; }

        public bool IndicaErro { get; set; }
    }
}
