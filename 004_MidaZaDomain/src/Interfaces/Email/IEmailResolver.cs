/*
 * Produces an EmailMessage asynchronously, either from a raw string message or from an existing
 * EmailMessage instance.
 */
using MidaZa.Domain.Models.Queue.Email;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces.Email
{
    public interface IEmailResolver
    {
        Task<EmailMessage> DeserializeAsync(string message);
        Task<EmailMessage> DeserializeAsync(EmailMessage emailMessage);
    }
}
