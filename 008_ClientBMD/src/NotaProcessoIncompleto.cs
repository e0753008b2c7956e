using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the notaProcessoIncompleto table.
    /// </summary>
    public class NotaProcessoIncompleto
    {
        [Key]
        public int id_nota { get; set; }

        public int id_produto { get; set; }

        public DateTime data { get; set; }

        public string numeroNota { get; set; }

        public string serie { get; set; }

        public int lx_status_nota { get; set; }

        public int? id_emit { get; set; }

        public int? tpAmb { get; set; }

        public int? Controle_Retorno_PDV { get; set; }

        public string URL_Autorizacao { get; set; }

        public int StatusSincronizacaoSAP { get; set; }

        public DateTime? DataProximaConsulta { get; set; }

        public bool StatusOcorrenciaClient { get; set; }

        public string serieSubs { get; set; }

        public string numeroNotaSubs { get; set; }

        public DateTime? DataInclusao { get; set; }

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
