/*
 * How a queue message is settled; Complete is 0 and so the default.
 */
namespace MidaZa.Domain.Models
{
    public enum MessageDestination : int
    {
        Complete = 0,
        DeadLetter = 1,
        Abandon = 2,
        WaitLockExpiration = 3
    }
}
