/*
 * Holds one fiscal answer as plain settable properties; IdFila is the only number, every other
 * field is text.
 */
namespace Client.BLL.Classes.IntegradorFiscal
{
    public class RespostaFiscalEntity
    {
        public string Identificador { get; set; }

        public string ChaveAcessoValidador { get; set; }

        /// <summary>
        /// Same name and type as IdFila in MidConcilicacaoIntegrador.
        /// </summary>
        public long IdFila { get; set; }

        public string ChaveAcesso { get; set; }

        public string Nsu { get; set; }

        public string NumerodeAprovacao { get; set; }

        public string Bandeira { get; set; }

        public string Adquirente { get; set; }

        public string Cnpj { get; set; }

        public string NumeroDocumento { get; set; }

        public string ImpressaoFiscal { get; set; }
    }
}
