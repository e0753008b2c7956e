/*
 * Maps one row with a generated key, request and finish times, an error text, a CNPJ, a note
 * number and series, and a processing-time string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the notassolicitadas table.
    /// </summary>
    public class NotasSolicitadas
    {
        /// <summary>
        /// Here id_nota is generated by EF Core convention, as in RetornoAutorizacoes.
        /// </summary>
        [Key]
        public int id_nota { get; set; }

        public int id_produto { get; set; }

        public DateTime data_solicitacao { get; set; }

        public DateTime? data_finalizacao { get; set; }

        public string erro { get; set; }

        public string cnpj { get; set; }

        /// <summary>
        /// long numeroNota beside an int serie.
        /// </summary>
        public long numeroNota { get; set; }

        public int serie { get; set; }

        public string chaveNFCe { get; set; }

        /// <summary>
        /// Stored as text, so no numeric parsing happens on load.
        /// </summary>
        public string Tempo_Processamento { get; set; }
    }
}
