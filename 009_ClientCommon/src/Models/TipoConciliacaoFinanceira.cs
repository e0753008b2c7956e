/*
 * Reconciliation kind: issuance at 1 and cancellation at 2; zero has no name.
 */
namespace Client.Common.Models
{
    public enum TipoConciliacaoFinanceira
    {
        Emissao = 1,
        Cancelamento = 2
    }
}
