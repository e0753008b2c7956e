/*
 * Holds a note number and series per CNPJ and product type, with a Timestamp that stays null until
 * assigned.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class LastNoteNumberEntity
    {
        public string Cnpj { get; set; }
        public long NfNumero { get; set; }
        public string NfSerie { get; set; }
        public DateTimeOffset? Timestamp { get; set; }
        public TipoProduto TipoProduto { get; set; }
    }
}
