/*
 * A nullable rate with a validity window: VigenciaFinal may be null, while an unset
 * VigenciaInicial reads DateTime.MinValue.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Cache.Aliquota
{
    [ExcludeFromCodeCoverage]
    public class Imposto
    {
        public double? Aliquota { get; set; }
        public DateTime? VigenciaFinal { get; set; }
        public DateTime VigenciaInicial { get; set; }

    }
}
