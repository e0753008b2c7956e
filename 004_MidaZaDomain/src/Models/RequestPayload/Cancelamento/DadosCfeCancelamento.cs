/*
 * Adds the IDadosCfe members to DadosCancelamento: the Set methods write the inherited
 * CNPJ_Software_House and SignAC or the local VersaoLayout, and GetProtocolo returns the inherited
 * Protocolo, not ProtocoloAutorizacao.
 */
using System.Diagnostics.CodeAnalysis;

using MidaZa.Domain.Interfaces;

namespace MidaZa.Domain.Models.RequestPayload.Cancelamento;

[ExcludeFromCodeCoverage]
public class DadosCfeCancelamento : DadosCancelamento, IDadosCfe
{
    public bool UsingIntegracao { get; set; }

    public string GetProtocolo()
    {
        return Protocolo;
    }

    public void SetCnpjSoftwareHouse(string cnpjSoftwareHouse)
    {
        CNPJ_Software_House = cnpjSoftwareHouse;
    }

    public void SetSignAC(string signACCfe)
    {
        SignAC = signACCfe;
    }

    public void SetVersaoLayoutCfe(string versaoLayoutCfe)
    {
        VersaoLayout = versaoLayoutCfe;
    }

    public string VersaoLayout { get; set; }
}
