/*
 * Held by GrupoIbsCbs as GTribRegular: the string codes cClassTribReg and CSTReg, plus a rate and
 * a value each for CBS, IBSMun and IBSUF. pRedAliqReg is the only nullable member, so a missing
 * reduction stays null while the other numbers read 0.
 */
using System.Diagnostics.CodeAnalysis;
namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoTribRegular
    {
        public string cClassTribReg { get; set; }

        public string CSTReg { get; set; }

        public double pAliqEfetRegCBS { get; set; }

        public double pAliqEfetRegIBSMun { get; set; }

        public double pAliqEfetRegIBSUF { get; set; }

        public double? pRedAliqReg { get; set; }

        public double vTribRegCBS { get; set; }

        public double vTribRegIBSMun { get; set; }

        public double vTribRegIBSUF { get; set; }
    }
}
