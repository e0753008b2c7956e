/*
 * Common fields of the incomplete-process payloads, used for IAgendamentoPayload: the SEFAZ
 * action, environment, Uf and status, the batch XML and response XML plus their cancellation
 * versions, and cache and contingency flags. Subclasses hide StatusNota with new but forward to
 * this property, so every reference type sees one value.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Interfaces.ProcessoIncompleto;

namespace MidaZa.Domain.Models.Queue.ProcessoIncompleto
{
    [ExcludeFromCodeCoverage]
    public class PayloadBase : IAgendamentoPayload
    {
        public SefazAction ActionType { get; set; }

        public bool HasLocalWorkerAsSource { get; set; }

        public bool IsContingencia { get ; set; }

        public bool MustUpdateCache { get; set; }

        public string PayloadReceived { get; set; }

        public StatusNota StatusNota { get; set; }

        public SefazEnvironment TipoAmbiente { get ; set; }

        public string Uf { get; set; }

        public string XmlLote { get; set; }

        /// <summary>
        /// The batch XML and the response XML each come in a normal and a cancellation form, which
        /// are held apart.
        /// </summary>
        public string XmlLoteCancelamento { get; set; }

        public string XmlSefazResponse { get; set; }

        public string XmlSefazResponseCancelamento { get; set; }
    }
}
