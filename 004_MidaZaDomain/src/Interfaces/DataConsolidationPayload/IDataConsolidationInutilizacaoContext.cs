/*
 * Extends the consolidation context with a second read-only number, NumeroNotaFinal, alongside
 * NumeroNota.
 */
namespace MidaZa.Domain.Interfaces.DataConsolidationPayload
{
    public interface IDataConsolidationInutilizacaoContext : IDataConsolidationContext
    {
        long NumeroNotaFinal { get; }
    }
}
