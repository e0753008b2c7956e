/*
 * Sends an email given either as a built EmailMessage or as a raw string message.
 */
using MidaZa.Domain.Models.Queue.Email;
using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces.Email
{
    public interface IEmailDispatcher
    {
        Task SendAsync(EmailMessage emailMessage);
        Task SendAsync(string message);
    }
}
