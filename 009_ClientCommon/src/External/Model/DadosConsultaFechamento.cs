/*
 * Carries a CNPJ, a series and a date range as strings, plus two int counts and a message.
 */
namespace Client.Common.External.Model
{
    public class DadosConsultaFechamento
    {
        public string CNPJ { get; set; }

        public string Serie { get; set; }

        public string DataInicial { get; set; }

        public string DataFinal { get; set; }

        /// <summary>
        /// Both counts are plain ints and stay 0 unless assigned.
        /// </summary>
        public int Autorizadas { get; set; }

        public int Canceladas { get; set; }

        public string Mensagem { get; set; }
    }
}
