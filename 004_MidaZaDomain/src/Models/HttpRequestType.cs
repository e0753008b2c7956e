/*
 * Where request data is read from: the body (1) or the query (2).
 */
namespace MidaZa.Domain.Models
{
    public enum HttpRequestType : int
    {
        FromBody = 1,
        FromQuery = 2
    }
}
