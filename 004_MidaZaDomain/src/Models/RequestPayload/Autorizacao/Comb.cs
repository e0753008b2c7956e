/*
 * Groups the Comb fields of an authorization payload; the numeric fields are nullable, and CIDE,
 * encerrante and OrigComb are references that stay null until assigned.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class Comb
{
    public string cProdANP { get; set; }
    public string pMixGN { get; set; }
    public string descANP { get; set; }
    public double? pGLP { get; set; }
    public double? pGNn { get; set; }
    public double? pGNi { get; set; }
    public double? vPart { get; set; }
    public string CODIF { get; set; }
    public double? qTemp { get; set; }
    public string UFCons { get; set; }
    public Cide CIDE { get; set; }
    public Encerrante encerrante { get; set; }
    public double? pBio { get; set; }
    /// <summary>
    /// No constructor here creates this list, so code that reads OrigComb must allow for null.
    /// </summary>
    public List<OrigCombPayload> OrigComb { get; set; }
}
