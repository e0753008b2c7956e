using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    /// <summary>
    /// Economic group a user may act for.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GrupoEcon
    {
        public int Id { get; set; }
    }
}
