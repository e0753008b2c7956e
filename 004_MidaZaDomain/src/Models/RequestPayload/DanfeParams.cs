/*
 * Request payload for DANFE options: extension and type codes, nullable generation flags, a
 * consumer-print field and a nested Personalizacao block.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload
{
    [ExcludeFromCodeCoverage]
    public class DanfeParams
    {
        public int ExtensaoDanfe { get; set; }
        public bool? GeraDanfe { get; set; }
        public bool? GeraDanfe56mm { get; set; }
        public string ImpDestConsumidor { get; set; }
        public Personalizacao Personalizacao { get; set; }
        public int TpDanfe { get; set; }
    }
}
