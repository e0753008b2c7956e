/*
 * Volume entry: PesoB and PesoL are plain doubles defaulting to 0, while QVol and NVol are
 * strings. The constructor starts LacresList empty, so it can be enumerated without a null check
 * until something assigns null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class VolPayload
    {
        public VolPayload()
        {
            LacresList = new List<Lacres>();
        }
        public string Esp { get; set; }
        public IEnumerable<Lacres> LacresList { get; set; }
        public string Marca { get; set; }
        public string NVol { get; set; }
        public double PesoB { get; set; }
        public double PesoL { get; set; }
        public string QVol { get; set; }
    }
}
