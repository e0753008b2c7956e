/*
 * Carries a CNPJ, an int product id, two dates, an email and a message.
 */
namespace Client.Common.External.Model
{
    public class DadosAgendamentoDownloadXml
    {
        public string CNPJ { get; set; }

        public int IdProduto { get; set; }

        /// <summary>
        /// Dates are strings, so their format is not checked here.
        /// </summary>
        public string DataInicial { get; set; }

        public string DataFinal { get; set; }

        public string Email { get; set; }

        public string Mensagem { get; set; }
    }
}
