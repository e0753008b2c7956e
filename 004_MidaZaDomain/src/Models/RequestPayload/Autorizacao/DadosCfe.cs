/*
 * Extends DadosNFCe with the IDadosCfe members: the Set methods write into the inherited
 * CNPJ_Software_House and SignAC or the local VersaoLayout, and GetProtocolo reads the inherited
 * Protocolo, so values set here are also visible through the base-class properties.
 */
using System.Diagnostics.CodeAnalysis;

using MidaZa.Domain.Interfaces;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class DadosCfe : DadosNFCe, IDadosCfe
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
