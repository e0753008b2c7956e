/*
 * Contingency parameters: an error text, two flags and the allowed series, which is kept as a
 * string.
 */
namespace Client.Common.External.Model
{
    public class RetornoParametrosContingencia
    {
        public string erro { get; set; }

        public bool exigeIndentificacaoDestinatario { get; set; }

        public string serieContingenciaPermitida { get; set; }

        public bool ufUtilizaSerieContingencia { get; set; }
    }
}
