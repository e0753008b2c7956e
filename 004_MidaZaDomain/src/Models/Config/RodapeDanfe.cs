/*
 * Holds raw logo bytes, a message and a UtilizarLogo flag; nothing ties the flag to Logo being
 * set.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Config
{
    [ExcludeFromCodeCoverage]
    public class RodapeDanfe
    {
        public byte[] Logo { get; set; }
        public string Mensagem { get; set; }
        public bool UtilizarLogo { get; set; }
    }
}
