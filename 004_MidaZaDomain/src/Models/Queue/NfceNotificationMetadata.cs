/*
 * Metadata of a note notification: which note it is, by Cnpj, series and number, the product and
 * status, the source service, and flags for a completed undo and for whether the note should be
 * updated.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public class NfceNotificationMetadata
    {
        public string Cnpj { get; set; }

        public bool DesfazCompleted { get; set; }

        /// <summary>
        /// The enums in this class serialize as member names through StringEnumConverter, so a
        /// renamed member breaks messages still queued under the old name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public MicroService MsSource { get; set; }

        public long NumeroNota { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TipoProduto Produto { get; set; }

        public string Serie { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public StatusNota Status { get; set; }

        public bool UpdateNota { get; set; }
    }
}
