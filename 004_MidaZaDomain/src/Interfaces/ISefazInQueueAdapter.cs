/*
 * Turns a SefazInMessage into a SefazOutMessage through one awaited enqueue-and-dequeue call.
 */
using System.Threading.Tasks;
using MidaZa.Domain.Models.Queue;

namespace MidaZa.Domain.Interfaces
{
    public interface ISefazInQueueAdapter
    {
        Task<SefazOutMessage> EnqueueAndDequeueAsync(SefazInMessage message);
    }
}
