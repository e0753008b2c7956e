/*
 * All three GrupoIbsCbs slots share this shape, so every instance carries PIBSUF, PIBSMun, PCBS
 * and their value fields; these are nullable, so the unused ones stay null. GDif, GDevTrib and
 * GRed are optional nested groups.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoIbsCbsItem
    {
        public double? PIBSUF { get; set; }

        public double? PIBSMun { get; set; }

        public double? PCBS { get; set; }

        public GrupoValoresDiferenciados GDif{ get; set; }

        public GrupoInformacoesDevolucaoTributos GDevTrib { get; set; }

        public GrupoCamposReducaoAliquota GRed { get; set; }

        public double? vIBSUF { get; set; }

        public double? vIBSMun { get; set; }

        public double? vCBS { get; set; }
    }
}
