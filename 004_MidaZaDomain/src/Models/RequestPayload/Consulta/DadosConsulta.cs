/*
 * Holds the lookup values for one document and turns them into an output-cache key through
 * Resolve.
 */
using System.Diagnostics.CodeAnalysis;

using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Abstractions;
using MidaZa.Domain.Models.RequestPayload.DFeConsultaDest;
using MidaZa.Domain.Models.RequestPayload.Downloads;

namespace MidaZa.Domain.Models.RequestPayload.Consulta;

[ExcludeFromCodeCoverage]
public class DadosConsulta : DadosBase, ICustomData, IOutputCacheKeyResolver
{
    public string Cnpj { get; set; }
    public DanfeParams DanfeParams { get; set; }

    public string ImpDestConsumidor { get; set; }

    public long NNF { get; set; }

    public string Protocolo { get; set; }

    public int Serie { get; set; }

    public int SerieSat { get; set; }

    public string GetChave()
    {
        throw new System.NotImplementedException();
    }

    public string GetCnpj()
    {
        if (string.IsNullOrWhiteSpace(Cnpj)) { return null; }

        return Cnpj;
    }

    /// <summary>
    /// A blank ImpDestConsumidor becomes null, the same rule GetCnpj applies to Cnpj.
    /// </summary>
    public string GetDestaqueConsumidor()
    {
        if (string.IsNullOrWhiteSpace(ImpDestConsumidor))
        {
            return null;
        }

        return ImpDestConsumidor;
    }

    public string GetEmail()
    {
        throw new System.NotImplementedException();
    }

    public long GetNumeroNota()
    {
        return NNF;
    }

    public string GetSerie()
    {
        return Serie.ToString();
    }

    public TipoEmissao GetTipoEmissao()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Joins Cnpj, NNF, Serie and the text of TipoProduto.NFCe with hyphens and lowercases the
    /// result, so Cnpj "AB12", NNF 42 and Serie 3 give "ab12-42-3-" followed by that text. A null
    /// Cnpj leaves the first segment empty. Protocolo and SerieSat are not part of the key, so
    /// requests that differ only there get the same key.
    /// </summary>
    public string Resolve()
    {
        return string.Format(
            "{0}-{1}-{2}-{3}",
            Cnpj,
            NNF,
            Serie,
            TipoProduto.NFCe).ToLower();
    }
}
