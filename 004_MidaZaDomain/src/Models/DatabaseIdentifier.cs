/*
 * Numbered database targets; Evo and SolucaoFiscal share their values with CacheIdentifier.
 */
namespace MidaZa.Domain.Models
{
    public enum DatabaseIdentifier : int
    {
        Evo = 1,
        Plataforma = 2,
        SolucaoFiscal = 3
    }
}
