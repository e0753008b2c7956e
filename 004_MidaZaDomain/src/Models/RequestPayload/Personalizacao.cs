/*
 * DANFE customization options: an integer canhoto setting and a flag that hides the total value.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Util;

namespace MidaZa.Domain.Models.RequestPayload
{
    [ExcludeFromCodeCoverage]
    public class Personalizacao
    {
        public int Canhoto { get; set; }
        public bool OcultarValorTotal { get; set; }
    }
}
