using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Interfaces.ProcessoIncompleto;

namespace MidaZa.Domain.Models.Queue.ProcessoIncompleto
{
    /// <summary>
    /// Payload of a note finished with an incomplete process, implementing the interface directly.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProcessoIncompletoPayload : IProcessoIncompletoPayload
    {
        /// <summary>
        /// Chave de acesso identificadora da NFC-e
        /// </summary>
        public string Chave { get; set; }

        /// <summary>
        /// Status em qual que a NFC-e foi concluida com o processo incompleto
        /// </summary>
        public StatusNota StatusNota { get; set; }

        /// <summary>
        /// XML de Lote de Cancelamento que foi gerado para a NFC-e
        /// </summary>
        public string XmlLoteCancelamento { get; set; }

        public SefazAction ActionType { get; set; }

        public bool HasLocalWorkerAsSource { get ; set; }

        public string SchemaVersion { get; set; }

        public SefazEnvironment TipoAmbiente { get; set; }

        public string XmlLote { get ; set; }

        public string XmlSefazResponse { get ; set; }
    }
}
