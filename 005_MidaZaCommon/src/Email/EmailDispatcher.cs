/*
 * Queues email messages without putting their bodies in the queue. It uploads the body to blob
 * storage under a new GUID name, replaces Metadata.Body with that name, then serializes the
 * message and enqueues it. EmailResolver uses the same container to reverse this. Instances are
 * built only through Create.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Common.Infrastructure;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.Email;
using MidaZa.Domain.Models.Queue.Email;

namespace MidaZa.Common.Email
{
    public class EmailDispatcher : EmailHandlerBase, IEmailDispatcher
    {
        private readonly IQueue<EmailSenderIsolated, string> _queue;

        private EmailDispatcher(
            IQueue<EmailSenderIsolated, string> queue,
            IBlobRepository blobRepository)
            : base(blobRepository)
        {
            _queue = queue;
        }

        private async Task SendToQueueAsync(EmailMessage payload)
        {
            var body = payload.Metadata.Body;
            var identifier = Guid.NewGuid().ToString();

            // The upload comes before the body is swapped, so a failed upload leaves the payload
            // unchanged and enqueues nothing.
            await BlobRepository.UploadAsync(BlobContainerName, identifier, body, false);

            // Mutates the caller's EmailMessage: after SendAsync(EmailMessage) returns, its Body
            // holds the blob name, not the text.
            payload.Metadata.Body = identifier;
            var serializedData = JsonConvertHelper.Serialize(payload);
            await _queue.EnqueueAsync(serializedData, false);
        }

        public static EmailDispatcher Create(
            IQueue<EmailSenderIsolated, string> queue,
            IBlobRepository blobRepository) => new(queue, blobRepository);

        public async Task SendAsync(string message)
        {
            var payload = JsonConvertHelper.Deserialize<EmailMessage>(message);
            await SendToQueueAsync(payload);
        }

        public async Task SendAsync(EmailMessage emailMessage)
        {
            await SendToQueueAsync(emailMessage);
        }
    }
}
