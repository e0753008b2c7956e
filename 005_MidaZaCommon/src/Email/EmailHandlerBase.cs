/*
 * Holds the blob repository and the one container name that the dispatcher and the resolver must
 * share, so a queued body can be found again.
 */
using MidaZa.Domain.Models.Queue.Email;

namespace MidaZa.Common.Email
{
    public abstract class EmailHandlerBase
    {
        protected const string BlobContainerName = "emailsenderisolated-body-content";
        protected readonly Domain.Interfaces.IBlobRepository BlobRepository;

        protected EmailHandlerBase(Domain.Interfaces.IBlobRepository blobRepository)
        {
            BlobRepository = blobRepository;
        }
    }
}
