using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Interfaces.ProcessoIncompleto;
using Newtonsoft.Json;

namespace MidaZa.Domain.Models.Queue.ProcessoIncompleto
{
    /// <summary>
    /// Payload for undoing a note; it implements the interface directly instead of deriving from
    /// PayloadBase.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DesfazPayload : IProcessoIncompletoPayload
    {
        /// <summary>
        /// Serialized as "chNfeRef", so the JSON name differs from the property name.
        /// </summary>
        [JsonProperty(PropertyName = "chNfeRef")]
        public string ChaveReferenciada { get; set; }

        /// <summary>
        /// Payload original recebido pelo MidaZa
        /// </summary>
        public string PayloadReceived { get; set; }

        /// <summary>
        /// Serialized as "xJust"; renaming the property does not change the JSON field.
        /// </summary>
        [JsonProperty(PropertyName = "xJust")]
        public string Justificativa { get; set; }

        /// <summary>
        /// Tipo da ação a ser realizada pelo worker <see cref="SefazAction"/>
        /// </summary>
        public SefazAction ActionType { get; set; }

        /// <summary>
        /// Indica que o local worker foi quem inicialmente processou a mensagem de desfazimento de uma nota
        /// </summary>
        public bool HasLocalWorkerAsSource { get; set; }

        /// <summary>
        /// Versão da mensagem XML, sendo exigida para todos os XMLs.
        /// </summary>
        public string SchemaVersion { get; set; }

        /// <summary>
        /// Indica o ambiente de trabalho: produção ou homologação (<see cref="SefazEnvironment"/>).
        /// </summary>
        public SefazEnvironment TipoAmbiente { get; set; }

        /// <summary>
        /// XML de Lote que foi enviado para SEFAZ para uma determinada nota.
        /// </summary>
        public string XmlLote { get; set; }

        /// <summary>
        /// XML que a SEFAZ respondeu para o evento gerado do respectivo desfazimento.
        /// </summary>
        public string XmlSefazResponse { get; set; }
    }
}
