/*
 * Groups four XML strings for a note: lot, cancellation lot, lot response and response; each stays
 * null until set.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.StorageManager
{
    [ExcludeFromCodeCoverage]
    public class NfceMetada
    {
        public string Xmllote { get; set; }
        public string XmlLoteCancelamento { get; set; }
        public string XmlLoteRespostaSefaz { get; set; }
        public string XmlRespostaSefaz { get; set; }
    }
}
