/*
 * Pairs a ChaveAcesso string with an optional nItem; because nItem is nullable, "no item" stays
 * distinct from item 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class DfeReferenciado
    {
        public string ChaveAcesso { get; set; }

        public int? nItem { get; set; }
    }
}
