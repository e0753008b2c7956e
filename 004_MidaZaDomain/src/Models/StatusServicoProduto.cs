/*
 * Product service mode: normal, offline contingency or DPEC contingency, valued 1 to 3.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    public enum StatusServicoProduto
    {
        Normal = 1,
        ContingenciaOffLine = 2,
        ContingenciaDpec = 3,
    }
}
