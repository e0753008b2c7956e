/*
 * Client name constants; nameof makes each value equal its own identifier, so Evo holds "Evo".
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Common.Infrastructure.HttpClientEvo.Models
{
    [ExcludeFromCodeCoverage]
    public static class HttpClientName
    {
        public const string Authentication = nameof(Authentication);

        public const string Evo = nameof(Evo);

        public const string Portal = nameof(Portal);
    }
}
