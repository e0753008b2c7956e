/*
 * Processing state of a Csc: Pending is 0 and so the default, then Success and Error.
 */
namespace MidaZa.Domain.Models
{
    public enum CscProcessStatus : int
    {
        Pending = 0,
        Success = 1,
        Error = 2,
    }
}
