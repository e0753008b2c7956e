/*
 * Contingency work steps from 0, pending authorization, up to 3, sent to consolidation.
 */
namespace MidaZa.Domain.Models
{
    public enum ContingenciaWorkingStatus : int
    {
        PendingAutorizacao = 0,
        PendingConsultaLote = 1,
        PendingConsultaChave = 2,
        SendedToConsolidation = 3
    }
}
