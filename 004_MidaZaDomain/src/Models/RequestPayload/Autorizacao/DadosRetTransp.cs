/*
 * DadosRetTransp fields; the four amounts are non-nullable doubles, so they read 0 rather than
 * null when not sent.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class DadosRetTransp
{
    public string CFOP { get; set; }
    public string CMunFG { get; set; }
    public double PICMSRet { get; set; }
    public double VBCRet { get; set; }
    public double VICMSRet { get; set; }
    public double VServ { get; set; }
}
