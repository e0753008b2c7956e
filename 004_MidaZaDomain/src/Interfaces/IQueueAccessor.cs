/*
 * Returns a queue, topic or dead-letter queue chosen only by the generic TName and TPayload
 * arguments.
 */
namespace MidaZa.Domain.Interfaces
{
    public interface IQueueAccessor
    {
        IDeadLetterQueue<TName, TPayload> DeadLetterQueue<TName, TPayload>();

        IQueue<TName, TPayload> Queue<TName, TPayload>();

        ITopic<TName, TPayload> Topic<TName, TPayload>();
    }
}
