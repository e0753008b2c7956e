/*
 * Maps one row pairing a serial-number string with a URL, an int prioridade and an int
 * tempoEstabilizacao.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the hostComunicacaoSAT table.
    /// </summary>
    public class HostComunicacaoSat
    {
        /// <summary>
        /// Generated int key by EF Core convention.
        /// </summary>
        [Key]
        public int ID_hostComunicacaoSAT { get; set; }

        public int prioridade { get; set; }

        public string nroSerieSAT { get; set; }

        public string url { get; set; }

        public int tempoEstabilizacao { get; set; }
    }
}
