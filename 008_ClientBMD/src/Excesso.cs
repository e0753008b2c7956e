/*
 * Maps one row that has a generated key and four nullable int counters, each paired with a
 * nullable DateTime.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the Excesso table.
    /// </summary>
    public class Excesso
    {
        [Key]
        public int id_Excesso { get; set; }

        /// <summary>
        /// The property is spelled Contingecia, and EF uses that spelling as the column name, so
        /// the table column must match it.
        /// </summary>
        public int? Contingecia { get; set; }

        public DateTime? DataContingencia { get; set; }

        public int? Guarda { get; set; }

        public DateTime? DataGuarda { get; set; }

        public int? ProcessoIncompleto { get; set; }

        public DateTime? DataProcessoIncompleto { get; set; }

        public int? IntegracaoSAP { get; set; }

        public DateTime? DataIntegracaoSAP { get; set; }
    }
}
