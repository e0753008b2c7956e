/*
 * Carries query filters and the per-status counts of the result. The filters are a CNPJ, an int
 * product, a series, and date and note-number ranges kept as strings.
 */
namespace Client.Common.External.Model
{
    public class DadosConsultaNf
    {
        public string CNPJ { get; set; }

        public int Produto { get; set; }

        public string Serie { get; set; }

        public string DataInicial { get; set; }

        public string DataFinal { get; set; }

        /// <summary>
        /// Start and end numbers are strings, so this class does not compare them or check their
        /// order.
        /// </summary>
        public string NfNumeroInicial { get; set; }

        public string NfNumeroFinal { get; set; }

        /// <summary>
        /// All counters default to 0, and nothing here keeps TotalAutorizadas or TotalEmitidas
        /// consistent with the per-status counts.
        /// </summary>
        public int Autorizadas { get; set; }

        public int Canceladas { get; set; }

        public int Inutilizadas { get; set; }

        public int Denegadas { get; set; }

        public int Rejeitadas { get; set; }

        public int Pendentes { get; set; }

        public int Contingencia { get; set; }

        public int TotalAutorizadas { get; set; }

        public int TotalEmitidas { get; set; }

        public string Mensagem { get; set; }
    }
}
