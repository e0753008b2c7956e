/*
 * IPI is a string beside the non-nullable doubles pDevol and vIPIDevol; vIPIDevol is not derived
 * from pDevol here.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ItemImpostoDevol
    {
        public string IPI { get; set; }

        public double pDevol { get; set; }

        public double vIPIDevol { get; set; }
    }
}
