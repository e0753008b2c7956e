/*
 * Numbered cache targets: Evo, Download and SolucaoFiscal, valued 1 to 3.
 */
namespace MidaZa.Domain.Models
{
    public enum CacheIdentifier : int
    {
        Evo = 1,
        Download = 2,
        SolucaoFiscal = 3
    }
}
