/*
 * Maps one row with a generated key, a required date, an int situacao, a CNPJ, a note number and
 * series, and optional start and end times.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the RetornoTempoMedio table.
    /// </summary>
    public class RetornoTempoMedio
    {
        [Key]
        public int id_nota { get; set; }

        public int id_produto { get; set; }

        public DateTime data { get; set; }

        public int situacao { get; set; }

        public string cnpj { get; set; }

        /// <summary>
        /// Spelled numero_nota, unlike numeroNota in the other tables; EF uses this spelling as the
        /// column name.
        /// </summary>
        public long numero_nota { get; set; }

        public int serie { get; set; }

        public DateTime? data_inicio { get; set; }

        public DateTime? data_fim { get; set; }
    }
}
