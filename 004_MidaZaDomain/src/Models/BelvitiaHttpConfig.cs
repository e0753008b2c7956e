/*
 * Holds the settings for HTTP calls to the Belvitia service: an application id, a per-request
 * timeout and a Polly policy to run calls through. The constructor sets all three, and they are
 * read through IBelvitiaHttpConfig.
 */
using MidaZa.Domain.Interfaces;
using Polly;
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class BelvitiaHttpConfig : IBelvitiaHttpConfig
    {
        public string BelvitiaApplicationId { get; private set; }

        public BelvitiaHttpConfig(string belvitiaApplicationId, TimeSpan requestTimeout, Policy resiliencePolicies)
        {
            BelvitiaApplicationId = belvitiaApplicationId;
            RequestTimeout = requestTimeout;
            ResiliencePolicies = resiliencePolicies;
        }

        public TimeSpan RequestTimeout { get; private set; }

        public Policy ResiliencePolicies { get; private set; }
    }
}
