/*
 * Holds the state that a consolidation handler reads and fills. Action, Chave, Cnpj, NumeroNota,
 * Serie and StartProcessTime are read-only here, while Email, Nota, StatusNota and the XML slots
 * can be set. XmlDistribuicao is a raw string; the other four XML slots are XDocument.
 */
using System;
using System.Xml.Linq;
using MidaZa.Domain.Models;

namespace MidaZa.Domain.Interfaces.DataConsolidationPayload
{
    public interface IDataConsolidationContext
    {
        SefazAction Action { get; }

        string Chave { get; }

        string Cnpj { get; }

        string Email { get; set; }

        INotaFromRepository Nota { get; set; }

        long NumeroNota { get; }

        string Serie { get; }

        DateTimeOffset StartProcessTime { get; }

        StatusNota StatusNota { get; set; }

        string XmlDistribuicao { get; set; }

        XDocument XmlLote { get; set; }

        XDocument XmlLoteCancelamento { get; set; }

        XDocument XmlSefazResponse { get; set; }

        XDocument XmlSefazResponseCancelamento { get; set; }
    }
}
