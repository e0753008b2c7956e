/*
 * Pairs an XML body with the SefazInMetadata that says how to send it.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public sealed class SefazInMessage
    {
        public SefazInMetadata MetaData { get; set; }

        public string Xml { get; set; }
    }
}
