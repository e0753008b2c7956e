using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// Economic group an issuer belongs to; null when it belongs to none.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GrupoEconomico
    {
        public int? IdGrpEcon { get; set; }
    }
}
