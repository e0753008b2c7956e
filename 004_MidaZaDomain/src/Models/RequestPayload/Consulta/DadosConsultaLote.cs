/*
 * Carries NumeroRecibo and VersaoSchema for this query and implements ICustomData directly,
 * without DadosBase, with the SefazEnvironment fixed when the object is built.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Abstractions;

namespace MidaZa.Domain.Models.RequestPayload.Consulta;

[ExcludeFromCodeCoverage]
public class DadosConsultaLote : ICustomData
{
    /// <summary>
    /// Readonly, so the constructor argument is the only value this instance ever holds.
    /// </summary>
    private readonly SefazEnvironment _tipoAmbiente;
    /// <summary>
    /// There is no parameterless constructor, so every instance is created with an environment.
    /// </summary>
    public DadosConsultaLote(SefazEnvironment tipoAmbiente)
    {
        _tipoAmbiente = tipoAmbiente;
    }

    public bool DevolveXmlPdv()
    {
        throw new NotImplementedException();
    }

    public string NumeroRecibo { get; set; }

    public string VersaoSchema { get; set; }

    public string GetChave()
    {
        throw new NotImplementedException();
    }

    public string GetCnpj()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Returns an empty string rather than null.
    /// </summary>
    public string GetEmail()
    {
        return string.Empty;
    }

    public RenderReportFormat GetExtensaoDanfe()
    {
        throw new NotImplementedException();
    }

    public bool GetGeraDanfe56mm()
    {
        throw new NotImplementedException();
    }

    public int GetIdProduto()
    {
        throw new NotImplementedException();
    }

    public long GetNumeroNota()
    {
        throw new NotImplementedException();
    }

    public string GetScopedLog()
    {
        throw new NotImplementedException();
    }

    public string GetSerie()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Returns the environment that was passed to the constructor.
    /// </summary>
    public SefazEnvironment GetTipoAmbiente()
    {
        return _tipoAmbiente;
    }

    public TipoEmissao GetTipoEmissao()
    {
        throw new NotImplementedException();
    }

    public TipoEmissaoDanfe GetTpDanfe()
    {
        throw new NotImplementedException();
    }

    public void SetAmbiente(byte ambiente)
    {
        throw new NotImplementedException();
    }

    public void SetDevolveXmlPdv(bool devolveXml)
    {
        throw new NotImplementedException();
    }

    public bool ShouldGenerateDanfe()
    {
        throw new NotImplementedException();
    }
}
