/*
 * Maps one card-payment row with a generated key, an int Id_requisicaoIntegrador and five nullable
 * text fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the dadosPagamentoCartao table.
    /// </summary>
    public class DadosPagamentoCartao
    {
        /// <summary>
        /// An int [Key] is database-generated by EF Core convention, so leave it 0 when inserting.
        /// </summary>
        [Key]
        public int Id_dadosPagamentoCartao { get; set; }

        /// <summary>
        /// Plain int with no navigation property, so EF declares no relation through it.
        /// </summary>
        public int Id_requisicaoIntegrador { get; set; }

        public string CodigoAutorizacao { get; set; }

        public string InstituicaoFinanceira { get; set; }

        public string CodigoPagamento { get; set; }

        public string Tipo { get; set; }

        public string ChaveAcessoValidador { get; set; }
    }
}
