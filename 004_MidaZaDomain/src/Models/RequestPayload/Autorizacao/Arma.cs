/*
 * Plain settable fields for an Arma entry in an authorization payload, with tpArma held as an int.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class Arma
{
    public string descr { get; set; }
    public string nCano { get; set; }
    public string nSerie { get; set; }
    public int tpArma { get; set; }
}
