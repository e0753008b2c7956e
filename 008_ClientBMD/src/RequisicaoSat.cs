/*
 * Maps one row with a generated key, two identifying strings, a required request time and two
 * values kept as strings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the requisicaoSAT table.
    /// </summary>
    public class RequisicaoSat
    {
        [Key]
        public int ID_requisicaoSAT { get; set; }

        public string chaveNFe { get; set; }

        public string nroSerieSAT { get; set; }

        public DateTime dataHoraRequisicao { get; set; }

        /// <summary>
        /// A string, not a decimal, so no numeric conversion happens on save or load.
        /// </summary>
        public string valorTotalCFe { get; set; }

        public string nroSessao { get; set; }
    }
}
