/*
 * Result of one SEFAZ call: the response XML, an error code, and the start, end and elapsed time
 * of the exchange. SefazOutMessageNull stands in as a result with IsNullable set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public class SefazOutMessage
    {
        public long? ElapsedMillisecondsSefazCommunication { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SefazOutError Error { get; set; }

        public DateTimeOffset? FinishSefazCommunication { get; set; }

        /// <summary>
        /// Computed on every read. Error set to None gives false, and any other value gives true.
        /// </summary>
        public bool HasErrors { get => Error != SefazOutError.None; }

        /// <summary>
        /// The setter is protected, so only subclasses such as SefazOutMessageNull can mark an
        /// instance.
        /// </summary>
        public bool IsNullable { get; protected set; }

        public DateTimeOffset? StartSefazCommunication { get; set; }

        public string XmlSefazResponse { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class SefazOutMessageNull : SefazOutMessage
    {
        /// <summary>
        /// Sets IsNullable so callers can tell this empty result apart from a real response. Error
        /// keeps its default value.
        /// </summary>
        public SefazOutMessageNull()
        {
            IsNullable = true;
        }
    }
}
