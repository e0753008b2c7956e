/*
 * Supplies an application id, a per-request timeout and a Polly Policy for wrapping calls.
 */
using System;
using Polly;

namespace MidaZa.Domain.Interfaces
{
    public interface IBelvitiaHttpConfig
    {
        string BelvitiaApplicationId { get; }

        TimeSpan RequestTimeout { get; }

        Policy ResiliencePolicies { get; }
    }
}
