/*
 * A NotaBase that also carries its QR code text.
 */
using MidaZa.Domain.Models.Queue.DataConsolidationPayload;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class Nfc : NotaBase
    {
        public string QrCode { get; set; }
    }
}
