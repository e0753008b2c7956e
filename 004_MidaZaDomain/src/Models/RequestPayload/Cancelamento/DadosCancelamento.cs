/*
 * Carries event request data such as TpEvento, XJust and xCorrecao, and works out key-based values
 * from ChNFe through ChaveDataExtractorHelper instead of storing them. GetCnpj, GetModeloNf,
 * GetNumeroNota, GetSerie and GetTipoEmissao all parse that key, so they depend on ChNFe being set
 * and well formed; GetTipoEmissaoReference does the same for ChNFeRef.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Abstractions;

namespace MidaZa.Domain.Models.RequestPayload.Cancelamento;

[ExcludeFromCodeCoverage]
public class DadosCancelamento : DadosBase, ICustomData
{
    public AutXML autXML { get; set; }
    public bool? Cancelamento_Extemporaneo { get; set; }
    public bool CancelaOnline { get; set; }
    public string ChNFe { get; set; }
    public string ChNFeRef { get; set; }
    public string CNPJ_Software_House { get; set; }
    public string CNPJDest { get; set; }
    public bool? Controle_Retorno_PDV { get; set; }
    public DanfeParams DanfeParams { get; set; }
    public string DhEvento { get; set; }
    public string dhHashTentativaEntrega { get; set; }
    public string dhTentativaEntrega { get; set; }
    public string hashTentativaEntrega { get; set; }
    public string latGPS { get; set; }
    public string longGPS { get; set; }
    public int nTentativa { get; set; }
    public short? NumeroCaixa { get; set; }
    public string Protocolo { get; set; }
    public string ProtocoloAutorizacao { get; set; }
    public string SignAC { get; set; }
    public bool? SomenteOnline { get; set; }
    public int tpAutor { get; set; }
    public byte? tpAutorizacao { get; set; }
    public int TpEvento { get; set; }
    public int tpMotivo { get; set; }
    public string Versao { get; set; }
    public string xCorrecao { get; set; }
    public string XJust { get; set; }

    public string GetChave()
    {
        if (string.IsNullOrWhiteSpace(ChNFe))
        {
            return null;
        }

        return ChNFe;
    }

    /// <summary>
    /// Takes the CNPJ from the key rather than from CNPJDest.
    /// </summary>
    public string GetCnpj()
    {
        return ChaveDataExtractorHelper.GetCnpjFromChaveNota(ChNFe);
    }

    /// <summary>
    /// Returns an empty string rather than null, unlike DadosNFCe.GetEmail.
    /// </summary>
    public string GetEmail()
    {
        return string.Empty;
    }

    public string GetModeloNf()
    {
        return ChaveDataExtractorHelper.GetModeloFromChave(ChNFe);
    }

    /// <summary>
    /// A blank result from the helper gives 0; any other text goes to Convert.ToInt64, which throws
    /// FormatException on non-digit text.
    /// </summary>
    public long GetNumeroNota()
    {
        var nNfStr = ChaveDataExtractorHelper.GetNumeroFromChave(ChNFe);

        return string.IsNullOrWhiteSpace(nNfStr) ? 0 : Convert.ToInt64(nNfStr);
    }

    /// <summary>
    /// For model "65" the helper is always called; for any other model a key shorter than 31
    /// characters gives an empty series. A null ChNFe makes ChNFe?.Length &lt; 31 false, so the
    /// null key still reaches the helper.
    /// </summary>
    private string RetrieveSeriesFromKey(string modelo)
    {
        if (modelo == "65") return ChaveDataExtractorHelper.GetSerieFromChave(ChNFe);

        if (ChNFe?.Length < 31) return string.Empty;

        return ChaveDataExtractorHelper.GetSerieFromChave(ChNFe);
    }

    /// <summary>
    /// int.Parse drops leading zeros, so "001" comes back as "1"; a blank series gives an empty
    /// string, and non-numeric text throws FormatException.
    /// </summary>
    public string GetSerie()
    {
        var modelo = ChaveDataExtractorHelper.GetModeloFromChave(ChNFe);
        var serie = RetrieveSeriesFromKey(modelo);

        return string.IsNullOrWhiteSpace(serie) ? string.Empty : int.Parse(serie).ToString();
    }

    /// <summary>
    /// Text that parses as an int is cast to TipoEmissao without a range check; text that does not
    /// parse falls back to Normal.
    /// </summary>
    public TipoEmissao GetTipoEmissao()
    {
        var tipoEmissao = ChaveDataExtractorHelper.GetTipoEmissaoFromChaveNota(ChNFe);

        if (int.TryParse(tipoEmissao, out var emissao)) return (TipoEmissao)emissao;

        return TipoEmissao.Normal;
    }

    /// <summary>
    /// Same rule as GetTipoEmissao, applied to ChNFeRef.
    /// </summary>
    public TipoEmissao GetTipoEmissaoReference()
    {
        var tipoEmissao = ChaveDataExtractorHelper.GetTipoEmissaoFromChaveNota(ChNFeRef);

        if (int.TryParse(tipoEmissao, out var emissao)) return (TipoEmissao)emissao;

        return TipoEmissao.Normal;
    }
}
