namespace Client.BLL.Models
{
	/// <summary>
	/// Campos da nota fiscal
	/// </summary>
	public class DataNota
	{
        /// <summary>
        /// Status code as returned by the fiscal authority, kept as text.
        /// </summary>
        public string CodStatusSefaz { get; set; }
        /// <summary>
        /// Endereco api do Sap
        /// </summary>
        public string EnderecoApiSap { get; set; }
        /// <summary>
        /// Forca a atualizacao em caso de erro: "Inconsistências na consulta de dados na autorização, tipo = CCE"
        /// </summary>
        public bool ForcarAtualizacao { get; set; }

        /// <summary>
        /// Grava o registro como novo, evitando atualizacao
        /// </summary>
        public bool GravarNovoRegistro { get; set; }

        /// <summary>
        /// id da integracao do client(OPCIONAL)
        /// </summary>
        public int IdProduto { get; set; }

        /// <summary>
        /// Determina se o processamento está pronto para produção (envio de email)
        /// </summary>
        public bool ProcessoFinalizado { get; set; }
        /// <summary>
        /// Tipo de Integração: WebSERVICES=0 ou ProcEMI=3
        /// </summary>
        public int TipoIntegracao { get; set; }
        /// <summary>
        /// Tipo de processamento: movimento, conferencia, devolucao
        /// </summary>
        public int TipoProcessamento { get; set; }
        /// <summary>
        /// Xml da nota fiscal no padrão tradicional da Nfe
        /// </summary>
        public string Xml { get; set; }

        /// <summary>
        /// XML of an event tied to the note, beside the main note XML.
        /// </summary>
        public string XmlEvento { get; set; }

	}
}
