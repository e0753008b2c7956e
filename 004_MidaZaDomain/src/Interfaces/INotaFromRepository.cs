/*
 * Exposes three stored XML payloads as raw strings, all read-only.
 */
namespace MidaZa.Domain.Interfaces
{
    public interface INotaFromRepository
    {
        string XmlDistribuicao { get; }

        string XmlLote { get; }

        string XmlRespostaSefaz { get; }
    }
}
