/*
 * Fields of an adi entry; nAdicao and nSeqAdic read 0 when absent, while nDraw and vDescDI stay
 * null.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class adi
{
    public string cFabricante { get; set; }
    public int nAdicao { get; set; }
    public int? nDraw { get; set; }
    public int nSeqAdic { get; set; }
    public double? vDescDI { get; set; }
}
