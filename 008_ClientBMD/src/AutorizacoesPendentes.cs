using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the autorizacoesPendentes table.
    /// </summary>
    public class AutorizacoesPendentes
    {
        [Key]
        public int Id_autorizacao { get; set; }

        public int Id_produto { get; set; }

        public string xml { get; set; }

        public DateTime data { get; set; }

        public DateTime dataLimite { get; set; }

        public string numeroNota { get; set; }

        public string serie { get; set; }

        public string retorno { get; set; }

        public int Lx_status { get; set; }

        public int? Id_emit { get; set; }

        public string json_canc_inut { get; set; }

        public string Evento_XML { get; set; }

        public byte? Consulta_Status { get; set; }

        public string retorno_SAT { get; set; }

        public string email_SAT { get; set; }

        public byte Permite_Inutilizar_Contingencia { get; set; }

        public string URL_Autorizacao { get; set; }

        public DateTime? DataProximaConsulta { get; set; }

        public int StatusSincronizacaoSAP { get; set; }

        public bool StatusOcorrenciaClient { get; set; }

        [Column("email_nfce")]
        public string EmailNfce { get; set; }

        /// <summary>
        /// CNPJ of the issuer, filled in by the business layer from emit.
        /// </summary>
        [NotMapped]
        public string Cnpj { get; set; }

        /// <summary>
        /// Status text shown to the user, filled in by the business layer.
        /// </summary>
        [NotMapped]
        public string StatusDescricao { get; set; }
    }
}
