/*
 * Holds cCredPresumido with nullable pCredPresumido and vCredPresumido, which stay null when
 * absent.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class CreditoPresumidoPayload
{
    public string cCredPresumido { get; set; }
    public double? pCredPresumido { get; set; }
    public double? vCredPresumido { get; set; }
}
