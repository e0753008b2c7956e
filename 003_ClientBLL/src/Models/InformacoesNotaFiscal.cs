namespace Client.BLL.Models
{
    /// <summary>
    /// Campos da tabela NotaFiscal
    /// </summary>
    public class InformacoesNotaFiscal
    {
        /// <summary>
        /// Cnpj: Registro caso exista varias empresas com notas fiscais com o mesmo número
        /// </summary> 
        public string Cnpj { get; set; }

        /// <summary>
        /// Data de Emissão da nota fiscal. Formato yyyy-mm-dd
        /// </summary>
        public string DataEmissao { get; set; }

        /// <summary>
        /// Identificação do registro com o da aplicação chamadora
        /// </summary>
        public int IdProduto { get; set; }

        /// <summary>
        /// Indica True pra sat
        /// </summary>
        public bool IndicaSat { get; set; }

        /// <summary>
        /// Modelo da nota fiscal: 65 para nfce ou 55 para nfe
        /// </summary>
        public string Modelo { get; set; }

        /// <summary>
        /// Numero da nota fiscal 
        /// </summary>
        public long NfNumero { get; set; }

        /// <summary>
        /// Serie da nota fiscal
        /// </summary>
        public int NfSerie { get; set; }

        /// <summary>
        /// Xml da nota fiscal no formato da Nfe tradicional
        /// </summary>
        public string Xml { get; set; }
    }
}
