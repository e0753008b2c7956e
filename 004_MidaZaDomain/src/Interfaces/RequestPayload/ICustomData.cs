/*
 * Exposes a request payload's fiscal data through getters for the key, Cnpj, series, number,
 * product id, environment, emission type and DANFE type, plus setters for the environment and the
 * XML-return flag.
 */
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces.RequestPayload
{
    public interface ICustomData
    {
        bool DevolveXmlPdv();
        string GetChave();
        string GetCnpj();
        string GetEmail();
        RenderReportFormat GetExtensaoDanfe();
        bool GetGeraDanfe56mm();
        int GetIdProduto();
        long GetNumeroNota();
        string GetScopedLog();
        string GetSerie();
        SefazEnvironment GetTipoAmbiente();
        TipoEmissao GetTipoEmissao();
        TipoEmissaoDanfe GetTpDanfe();
        void SetAmbiente(byte ambiente);
        void SetDevolveXmlPdv(bool devolveXml);
        bool ShouldGenerateDanfe();
    }
}
