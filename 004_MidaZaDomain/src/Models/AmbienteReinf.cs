/*
 * Numbered Reinf environments; zero is None and five is Mock.
 */
namespace MidaZa.Domain.Models
{
    public enum AmbienteReinf : int
    {
        None = 0,
        Producao = 1,
        PreProducao = 2,
        Homologacao = 3,
        Desenvolvimento = 4,
        Mock = 5
    }
}
