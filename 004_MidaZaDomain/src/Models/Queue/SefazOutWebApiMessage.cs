/*
 * Result of one SEFAZ web API call: the response payload, an error code, and the timing of the
 * exchange. SefazOutWebApiMessageNull is the variant marked with IsNullable.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public class SefazOutWebApiMessage
    {

        public long? ElapsedMillisecondsSefazCommunication { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SefazOutError Error { get; set; }

        public DateTimeOffset? FinishSefazCommunication { get; set; }

        /// <summary>
        /// Derived from Error on each read: None gives false and any other value gives true. It has
        /// no setter, so it cannot drift from Error.
        /// </summary>
        public bool HasErrors { get => Error != SefazOutError.None; }

        /// <summary>
        /// A protected setter, so only a subclass can raise this flag.
        /// </summary>
        public bool IsNullable { get; protected set; }

        public string PayloadResponse { get; set; }

        public DateTimeOffset? StartSefazCommunication { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class SefazOutWebApiMessageNull : SefazOutWebApiMessage
    {
        /// <summary>
        /// Marks the instance through IsNullable so callers can check that flag instead of testing
        /// for null.
        /// </summary>
        public SefazOutWebApiMessageNull()
        {
            IsNullable = true;
        }
    }
}
