/*
 * Sale record holding payment type and amount, sale and note statuses, a cStat and xMotivo pair,
 * and a range of note numbers within one series and model.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class Sale
    {
        public DateTime? AtualizadoEm { get; set; }
        public string Cnpj { get; set; }
        public DateTime CriadoEm { get; set; }
        public string cStat { get; set; }
        public Guid Id { get; set; }
        public string NfModelo { get; set; }
        /// <summary>
        /// NfNumeroFim is declared before NfNumeroIni, but NfNumeroIni is the start of the range.
        /// </summary>
        public long NfNumeroFim { get; set; }
        public long NfNumeroIni { get; set; }
        public string NfSerie { get; set; }
        public SaleStatus SaleStatus { get; set; }
        public StatusNota StatusNota { get; set; }
        public TipoPagamento TipoPagamento { get; set; }
        /// <summary>
        /// The amount is a decimal, so it stays exact, unlike the double fields in the tax DTOs.
        /// </summary>
        public decimal ValorPagamento { get; set; }
        public string xMotivo { get; set; }
    }
}
