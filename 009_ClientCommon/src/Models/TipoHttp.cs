/*
 * GET and POST alias Get and Post, sharing values 0 and 1.
 */
namespace Client.Common.Models
{
    public enum TipoHttp
    {
        Get = 0,
        Post = 1,
        PUT = 2,
        Delete = 3,
        GET = 0,
        POST = 1
    }
}
