/*
 * HTTP methods numbered 1 to 5; zero has no member.
 */
namespace MidaZa.Domain.Models
{
    public enum HttpVerb : int
    {
        GET = 1,
        POST = 2,
        PUT = 3,
        DELETE = 4,
        PATCH = 5
    }
}
