/*
 * Three nullable CIDE amounts, each left null unless a value is given.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class Cide
{
    public double? qBCProd { get; set; }
    public double? vAliqProd { get; set; }
    public double? vCIDE { get; set; }
}
