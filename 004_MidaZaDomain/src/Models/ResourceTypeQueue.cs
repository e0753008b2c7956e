/*
 * Whether a messaging resource is a queue (0, the default) or a topic (1).
 */
namespace MidaZa.Domain.Models
{
    public enum ResourceTypeQueue : int
    {
        Queue = 0,
        Topic = 1
    }
}
