/*
 * Per-CNPJ and series contingency flag; IsContingency defaults to false and Timestamp to null
 * until assigned.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class NfceContingencyManagerEntity
    {
        public string Cnpj { get; set; }
        public bool IsContingency { get; set; }
        public string NfSerie { get; set; }
        public DateTimeOffset? Timestamp { get; set; }
    }
}
