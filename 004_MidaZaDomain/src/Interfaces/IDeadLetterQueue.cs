/*
 * Disposable named dead-letter queue; DequeueListener registers an async callback that receives
 * messages as MessageEventArgs of TPayload.
 */
using MidaZa.Domain.Models;
using System;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    public interface IDeadLetterQueue<TName, TPayload> : IDisposable
    {        
        void DequeueListener(Func<MessageEventArgs<TPayload>, Task> callback);

        string Name { get; }
    }
}
