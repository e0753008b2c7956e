/*
 * Keeps one note's request and response as JSON strings, with a separate pair for cancellation,
 * keyed by CNPJ, number, series and product type. The JSON is produced and read elsewhere; this
 * class holds no logic.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class NfceHubEntity
    {
        public string Cnpj { get; set; }
        public string JsonRequest { get; set; }
        public string JsonRequestCancelamento { get; set; }
        public string JsonResponse { get; set; }
        public string JsonResponseCancelamento { get; set; }
        public long NfNumero { get; set; }
        public string NfSerie { get; set; }
        public StatusNota StatusNota { get; set; }
        public DateTimeOffset? Timestamp { get; set; }
        public TipoProduto TipoProduto { get; set; }
    }
}
