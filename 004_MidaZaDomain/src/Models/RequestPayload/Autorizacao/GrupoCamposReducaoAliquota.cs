/*
 * Two non-nullable doubles, held by GrupoIbsCbsItem as GRed; nothing here relates pRedAliq to
 * pAliqEfet.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoCamposReducaoAliquota
    {
        public double pRedAliq { get; set; }

        public double pAliqEfet { get; set; }
    }
}
