/*
 * Note-number record with a Guid id, CNPJ, model and series. CriadoEm is non-nullable and defaults
 * to DateTime.MinValue, whereas AtualizadoEm stays null until set.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class NoteNumber
    {
        public DateTime? AtualizadoEm { get; set; }
        public string Cnpj { get; set; }
        public DateTime CriadoEm { get; set; }
        public Guid Id { get; set; }
        public string Modelo { get; set; }
        public long NfNumero { get; set; }
        public string NfSerie { get; set; }
    }
}
