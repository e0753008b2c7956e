/*
 * Tax regime codes 1 to 4; zero has no member, so the default value is unnamed.
 */
namespace MidaZa.Domain.Models
{
    public enum CodigoRegimeTributario : int
    {
        SimplesNacional = 1,
        SimplesNacionalExcessoReceitaBruta = 2,
        RegimeNormal = 3,
        MicroEmpreendedorIndividual = 4
    }
}
