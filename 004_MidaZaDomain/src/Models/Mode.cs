/*
 * Queue receive mode: PeekLock is 0 and so the default, Delete is 1.
 */
namespace MidaZa.Domain.Models
{
    public enum Mode : int
    {
        PeekLock = 0,
        Delete = 1,
    }
}
