/*
 * Data carrier that pairs an access key and a CNPJ with a long note number and a series; it holds
 * no logic.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class DiscardNoteNumberDto
    {
        public string ChNfe { get; set; }
        public string Cnpj { get; set; }
        public long NoteNumber { get; set; }
        public string NumeroSerie { get; set; }
    }
}
