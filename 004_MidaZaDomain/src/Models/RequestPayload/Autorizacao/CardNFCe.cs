/*
 * Card payment fields for an NFCe payload; TBand is a non-nullable int, so it reads 0 when not
 * supplied.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class CardNFCe
{
    public string CAut { get; set; }
    public string CNPJ { get; set; } = null;
    public string CNPJReceb { get; set; } = null;
    public string IdTermPag { get; set; }
    public int TBand { get; set; }
    public string TpIntegra { get; set; }
}
