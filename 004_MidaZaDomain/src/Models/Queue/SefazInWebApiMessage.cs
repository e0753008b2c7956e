/*
 * Pairs a web API payload string with the metadata that describes its call.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public class SefazInWebApiMessage
    {
        public SefazInWebApiMetadata MetaData { get; set; }

        public string Payload { get; set; }
    }
}
