/*
 * Three settable values with no logic; DVenc is kept as a string, so no date parsing happens here.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class DupPayload
    {
        public string DVenc { get; set; }

        public string NDup { get; set; }

        public double VDup { get; set; }
    }
}
