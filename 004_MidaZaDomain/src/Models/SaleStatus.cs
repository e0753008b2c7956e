/*
 * Sale processing states; Create is 0, followed by online, contingency and two error kinds.
 */
namespace MidaZa.Domain.Models
{
    public enum SaleStatus : int
    {
        Create = 0,
        Online = 1,
        Contingencia = 2,
        RequestError = 3,
        ApplicationError = 4
    }
}
