/*
 * Maps one row with a generated key, request and change times, a CNPJ, a note number and series,
 * and one JSON string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the RetornoConsulta table.
    /// </summary>
    public class RetornoConsulta
    {
        /// <summary>
        /// Generated int key by EF Core convention.
        /// </summary>
        [Key]
        public int id_nota { get; set; }

        public int id_produto { get; set; }

        public DateTime data_solicitacao { get; set; }

        /// <summary>
        /// Required DateTime, like data_solicitacao.
        /// </summary>
        public DateTime data_alteracao { get; set; }

        public string CNPJ { get; set; }

        public long numeroNota { get; set; }

        public int serie { get; set; }

        public string jsonretornoConsulta { get; set; }
    }
}
