using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.Email
{
    /// <summary>
    /// Names the queue of e-mails whose body is kept apart in blob storage.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class EmailSenderIsolated
    {
    }
}
