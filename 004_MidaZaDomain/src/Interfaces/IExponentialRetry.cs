/*
 * Retry settings giving a maximum attempt count and the minimum and maximum backoff.
 */
using System;

namespace MidaZa.Domain.Interfaces
{
    public interface IExponentialRetry
    {
        TimeSpan MaximumBackoff { get; }
        int MaximumRetryCount { get; }
        TimeSpan MinimumBackoff { get; }
    }
}
