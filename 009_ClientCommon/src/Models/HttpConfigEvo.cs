using Polly;
using Polly.Retry;

namespace Client.Common.Models
{
    /// <summary>
    /// Retry policy shared by the calls to the cloud API and the context passed to it.
    /// </summary>
    public class HttpConfigEvo
    {
        public AsyncRetryPolicy ResiliencePolicies { get; set; }

        public Context PollyContext { get; set; }
    }
}
