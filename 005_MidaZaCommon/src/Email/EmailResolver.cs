/*
 * Restores email messages whose Metadata.Body holds a blob name, as written by EmailDispatcher. It
 * downloads that blob from the shared container and puts its content back into Body. The same
 * payload object is mutated and returned, not copied.
 */
using System;
using System.Threading.Tasks;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.Email;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Queue.Email;

namespace MidaZa.Common.Email
{
    public class EmailResolver : EmailHandlerBase, IEmailResolver
    {
        /// <summary>
        /// Body must still be the blob name on entry; on an already resolved message the body text
        /// itself would be used as the blob name.
        /// </summary>
        private async Task<EmailMessage> ConvertAsync(EmailMessage payload)
        {
            var messageIdentifier = payload.Metadata.Body;
            var bodyInfo = await BlobRepository.DownloadAsync(BlobContainerName, messageIdentifier);

            payload.Metadata.Body = bodyInfo.Content;

            return payload;
        }

        private EmailResolver(IBlobRepository blobRepository) : base(blobRepository)
        {

        }

        public static EmailResolver Create(IBlobRepository blobRepository) => new(blobRepository);

        /// <summary>
        /// Parses the raw queue text first, then resolves the body exactly as the object overload
        /// does.
        /// </summary>
        public async Task<EmailMessage> DeserializeAsync(string message)
        {
            EmailMessage payload = JsonConvertHelper.Deserialize<EmailMessage>(message);
            EmailMessage payloadResolved = await ConvertAsync(payload);
            return payloadResolved;
        }

        public async Task<EmailMessage> DeserializeAsync(EmailMessage emailMessage)
        {
            EmailMessage payloadResolved = await ConvertAsync(emailMessage);
            return payloadResolved;
        }
    }
}
