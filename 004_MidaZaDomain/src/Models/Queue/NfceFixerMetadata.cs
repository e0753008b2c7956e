/*
 * Describes a note for the fixer queue: its Cnpj, series and number, product, status, error code
 * and label, the source microservice, and optional consolidation and contingency payloads.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public class NfceFixerMetadata
    {
        public string Cnpj { get; set; }

        /// <summary>
        /// Both payloads are marked nullable, so a message may carry neither of them.
        /// </summary>
        public DataConsolidationPayload.DadosNota? DataConsolidationPayload { get; set; }

        public object? DataContingenciaPayload { get; set; }

        public int ErrorCode { get; set; }


        public string Label { get; set; }

        /// <summary>
        /// StringEnumConverter writes MsSource, Produto and Status to JSON as member names, not
        /// numbers, so renaming an enum member changes the message and both sides must match.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public MicroService MsSource { get; set; }

        public long NumeroNota { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TipoProduto Produto { get; set; }

        public string Serie { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public StatusNota Status { get; set; }

        public int StatusBelvitia { get; set; }
    }
}
