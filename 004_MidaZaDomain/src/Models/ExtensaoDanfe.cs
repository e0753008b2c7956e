/*
 * DANFE output format; Png and PNG are two names for the value 2.
 */
namespace MidaZa.Domain.Models
{
    public enum ExtensaoDanfe : int
    {
        Pdf = 1,
        Png = 2,
        PNG = 2
    }
}
