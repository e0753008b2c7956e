/*
 * Maps one row with a generated key, an int id_nota, a start time and an optional end time, two
 * XML strings and a nullable bool.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the Lote table.
    /// </summary>
    public class Lote
    {
        [Key]
        public int id_lote { get; set; }

        public int id_nota { get; set; }

        public DateTime data_inicio { get; set; }

        public DateTime? data_fim { get; set; }

        public string xmlEnvio { get; set; }

        public string xmlRetorno { get; set; }

        /// <summary>
        /// bool? has three states; null is distinct from false.
        /// </summary>
        public bool? CancelamentoPendente { get; set; }
    }
}
