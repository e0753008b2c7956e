/*
 * Async contract that sends a payload to a failover queue or topic by name and environment; topics
 * also take a label.
 */
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IFailoverMessage
    {
        Task HandleSendMessageQueueToFailover(object payload, string name, string environmentName);

        Task HandleSendMessageTopicToFailover(object payload, string name, string label, string environmentName);
    }
}
