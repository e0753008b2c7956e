using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the ConciliacaoPendente table.
    /// </summary>
    public class ConciliacaoPendente
    {
        [Key]
        public int IdConciliacaoPendente { get; set; }

        public string Cnpj { get; set; }

        public string Protocolo { get; set; }

        public string DadosConciliacaoFinanceira { get; set; }

        public int LxStatus { get; set; }

        public DateTime Data { get; set; }

        public DateTime DataLimite { get; set; }

        public int TipoConciliacao { get; set; }

        public string Retorno { get; set; }
    }
}
