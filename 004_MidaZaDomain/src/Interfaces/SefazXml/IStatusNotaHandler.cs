/*
 * Reads a StatusNota from a parsed SEFAZ response document.
 */
using MidaZa.Domain.Models;
using System.Xml.Linq;

namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IStatusNotaHandler
    {
        StatusNota GetStatusNota(XDocument xmlSefazResponse);
    }
}
