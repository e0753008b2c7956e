/*
 * Sale entity that stores the authorization and cancellation requests as JSON strings next to the
 * access key, CStat, XMotivo and sale status. Its Id is a string here, whereas Sale uses a Guid.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class SaleEmiteNotasEntity
    {
        public string ChNfe { get; set; }
        public string Cnpj { get; set; }
        public string CStat { get; set; }
        public string Id { get; set; }
        public string JsonCancelamentoRequest { get; set; }
        public string JsonRequest { get; set; }
        public long NfNumero { get; set; }
        public string NfSerie { get; set; }
        public SaleStatus SaleStatus { get; set; }
        public DateTimeOffset? Timestamp { get; set; }
        public TipoProduto TipoProduto { get; set; }
        public string XMotivo { get; set; }   
    }
}
