/*
 * Maps one comunicacoes row, holding a URL with its flags, ordem and timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the comunicacoes table.
    /// </summary>
    public class Comunicacoes
    {
        [Key]
        public int Id_comunicacoes { get; set; }

        public string URL { get; set; }

        public byte inativo { get; set; }

        public int ordem { get; set; }

        public byte Em_Uso { get; set; }

        public int Indica_PDE { get; set; }

        /// <summary>
        /// dataoffline, like the later DateTime? and int? columns, is nullable, so readers must
        /// handle rows where it holds no value.
        /// </summary>
        public DateTime? dataoffline { get; set; }

        public int? TipoServidor { get; set; }

        public int? TipoProcessamento { get; set; }

        public DateTime? DataUltimaAutenticacao { get; set; }

        public string token_autenticacao { get; set; }

        public DateTime? DataSaidaBloqueio { get; set; }
    }
}
