using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// Technical-responsible code (CSRT) given by a state to the software house.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DadosCsrt
    {
        public string Csrt { get; set; }
        public int IdCsrt { get; set; }
        public string UF { get; set; }
    }
}
