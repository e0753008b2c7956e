/*
 * Circuit breaker keyed by a uf string. Transactions are registered per uf, and a circuit can be
 * opened for one uf for a given period, or opened from overall transaction metrics against a
 * maximum percentage.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces
{
    public interface ISefazCommunicationCircuitBreaker
    {
        Task<bool> IsCircuitOpenAsync(string uf);

        Task OpenCircuitAsync(string uf, TimeSpan openPeriod);

        Task OpenCircuitBasedOnTransactionMetricsAsync(TimeSpan openPeriod, decimal maxPercentage);

        Task RegisterTransactionAsync(string uf, SefazCommunicationTransaction transaction);
    }
}
