using System.Threading.Tasks;

namespace MidaZa.Domain.Interfaces
{
    /// <summary>
    /// Which technical notes (NT) a state uses, read from the cached parameters.
    /// </summary>
    public interface IConfigurationXml
    {
        bool UtilizaNT2019_001 { get; set; }
        bool UtilizaNT2021_004 { get; set; }
        bool UtilizaNT2023_004 { get; set; }
        bool UtilizaNT2024_003 { get; set; }
        bool UtilizaNT2025_001 { get; set; }
        bool UtilizaNT2025_002 { get; set; }
        bool UtilizaNT2025_002_v1_20 { get; set; }
        bool UtilizaNT2025_002_v1_30 { get; set; }

        Task CheckUsingNTAsync(string uf);
    }
}
