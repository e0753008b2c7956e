using Microsoft.Extensions.Hosting;

namespace MidaZa.Domain.Extensions
{
    public static class HostEnvironmentExtensions
    {
        public const string LocalEnvironmentName = "Local";

        /// <summary>
        /// A developer's own machine, where the services run without authentication.
        /// </summary>
        public static bool IsLocal(this IHostEnvironment environment) =>
            environment.IsEnvironment(LocalEnvironmentName);
    }
}
