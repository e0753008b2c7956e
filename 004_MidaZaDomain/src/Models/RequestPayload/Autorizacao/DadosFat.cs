/*
 * Amounts for DadosFat; they are nullable, so a value that is not supplied stays null rather than
 * zero.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class DadosFat
{
    public string NFat { get; set; }
    public double? VDesc { get; set; }
    public double? VLiq { get; set; }

    public double? VOrig { get; set; }
}
