/*
 * Maps one configuracoes row; nullable columns may be empty, while the non-nullable value columns
 * default to zero or false when a new instance is created in code.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the configuracoes table.
    /// </summary>
    public class Configuracoes
    {
        /// <summary>
        /// DatabaseGeneratedOption.None turns off key generation, so code must supply
        /// Id_configuracoes before inserting a row.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id_configuracoes { get; set; }

        public string codigoAtivacaoSAT { get; set; }

        public string assinaturaSAT { get; set; }

        public byte modoOfflineDesabilitado { get; set; }

        public byte modoOffline { get; set; }

        public string versao { get; set; }

        public byte utilizaSAT { get; set; }

        public byte fabricante { get; set; }

        public int tempoTimeOut { get; set; }

        public DateTime? ultimaAlteracaoHostSAT { get; set; }

        /// <summary>
        /// tempoTimeOutSAT is int? while tempoTimeOut and tempoTimeOutMFE are plain int, so only
        /// this timeout can be missing.
        /// </summary>
        public int? tempoTimeOutSAT { get; set; }

        public string PathDanfe { get; set; }

        public string PathXML { get; set; }

        public int tamanhopacote { get; set; }

        public int Permite_Salvar_XML_Danfe { get; set; }

        public int Contingencia_apos_M0020 { get; set; }

        public int Qtde_Contingencia_Emitida { get; set; }

        public byte Indica_Zalvirel { get; set; }

        public byte Iniciar_Contingencia { get; set; }

        public string ChavePublica { get; set; }

        public byte modeloSAT { get; set; }

        public string IntegradorInput { get; set; }

        public string IntegradorOutput { get; set; }

        /// <summary>
        /// Some switches here are bool while others are byte, so code reading them must use the
        /// type each one declares.
        /// </summary>
        public bool UsuarioSenhaInvalidos { get; set; }

        public int tempoTimeOutMFE { get; set; }

        public int TipoIntegracao { get; set; }

        public DateTime? BloqueioConsumoIndevido { get; set; }

        public bool UtilizaIntegradorHomol { get; set; }

        public bool UtilizaRepostaFiscal { get; set; }
    }
}
