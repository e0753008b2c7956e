/*
 * Maps one comunicacoesHist row; data always has a value, while dataRetorno may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the comunicacoesHist table.
    /// </summary>
    public class ComunicacoesHist
    {
        [Key]
        public int Id_comunicacoesHist { get; set; }

        public string tipoComunicacao { get; set; }

        public DateTime data { get; set; }

        /// <summary>
        /// Nullable, unlike data, so this column can be left without a value.
        /// </summary>
        public DateTime? dataRetorno { get; set; }

        public byte sucesso { get; set; }

        public int qtdeNotas { get; set; }

        public string erro { get; set; }
    }
}
