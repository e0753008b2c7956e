namespace Client.BLL.Models
{
    /// <summary>
    /// Informações sobre contingência
    /// </summary>
    public class InfoContingencia
    {
        /// <summary>
        /// Counter of contingency issues after the named status; Qtde_Contingencia_Emitida below
        /// counts all issued in contingency.
        /// </summary>
        public int Contingencia_apos_M0020 { get; set; }
        /// <summary>
        /// Utilizado faz com que realize a contingencia mesmo estando online
        /// Neste caso o registro tem que possuir a mesma chave de acesso
        /// </summary>
        public bool ForcadoOffLine { get; set; }

        /// <summary>
        /// Utilizado Apenas em modo SINGLE
        /// Força o client a ser ContingenciaOffline, 
        /// saindo temporariamente do autorizador
        /// </summary>
        public bool Iniciar_Contingencia { get; set; }

        /// <summary>
        /// Modo OffLine: Quando esta ativo apenas grava o XML e imprime
        /// </summary>
        public bool ModoOffLine { get; set; }

        /// <summary>
        /// Quando todos as nfces foram enviadas para o autorizador, uma verificacao automatica 
        /// é feita a cada hora para verificar se esta na porta em periodo fora de contingencia
        /// caso seja possivel setar como false.
        /// </summary>
        public bool ModoOffLineDesabilitado { get; set; }

        public int Qtde_Contingencia_Emitida { get; set; }
    }
}
