/*
 * Holds the state that the distribution builders and the distribution handler share. It carries
 * the repository note and its StatusNota, the parsed batch and response documents for the note and
 * for its cancellation, and the distribution and event distribution strings.
 */
using MidaZa.Domain.Models;
using System.Xml.Linq;

namespace MidaZa.Domain.Interfaces.SefazXml
{
    public interface IXmlDistribuicaoBuilderContext
    {
        INotaFromRepository Nota { get; set; }
        StatusNota StatusNota { get; set; }
        string XmlDistribuicao { get; set; }
        string XmlDistribuicaoEvento { get; set; }
        XDocument XmlLote { get; set; }
        XDocument XmlLoteCancelamento { get; set; }
        XDocument XmlSefazResponse { get; set; }
        XDocument XmlSefazResponseCancelamento { get; set; }
    }
}
