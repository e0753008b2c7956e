/*
 * Holds the string identifiers nBico, nBomba and nTanque plus two nullable readings, vEncIni and
 * vEncFin; nothing here compares the two readings.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class Encerrante
    {
        public string nBico { get; set; }

        public string nBomba { get; set; }

        public string nTanque { get; set; }

        public double? vEncIni { get; set; }

        public double? vEncFin { get; set; }
    }
}
