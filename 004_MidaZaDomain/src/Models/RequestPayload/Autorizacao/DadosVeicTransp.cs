/*
 * Three string fields for DadosVeicTransp, all null until assigned.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class DadosVeicTransp
{
    public string Placa { get; set; }
    public string RNTC { get; set; }

    public string UF { get; set; }
}
