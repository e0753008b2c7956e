/*
 * Four non-nullable doubles with no logic; unset values read as 0, and no total is computed across
 * them.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class Grupo_II
    {
        public double vBC { get; set; }

        public double vDespAdu { get; set; }

        public double vII { get; set; }

        public double vIOF { get; set; }
    }
}
