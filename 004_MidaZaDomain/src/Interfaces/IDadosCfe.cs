/*
 * CFe data contract: reads the protocol and sets the software-house cnpj, the AC signature and the
 * layout version.
 */
namespace MidaZa.Domain.Interfaces
{
    public interface IDadosCfe
    {
        string GetProtocolo();
        void SetCnpjSoftwareHouse(string cnpjSoftwareHouse);
        void SetSignAC(string signACCfe);
        void SetVersaoLayoutCfe(string versaoLayoutCfe);
    }
}
