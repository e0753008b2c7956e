/*
 * Plain data holder with settable properties and no logic; the coverage attribute keeps it out of
 * code coverage reports.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class DI
    {
        /// <summary>
        /// Nothing initializes adiList, so it stays null until a caller assigns a sequence.
        /// </summary>
        public IEnumerable<adi> adiList { get; set; }

        public string cExportador { get; set; }

        public string CNPJ { get; set; }

        public string CPF { get; set; }

        public string dDesemb { get; set; }

        public string dDI { get; set; }

        public string nDI { get; set; }

        public int tpIntermedio { get; set; }

        public int tpViaTransp { get; set; }

        public string UFDesemb { get; set; }

        public string UFTerceiro { get; set; }

        /// <summary>
        /// vAFRMM is nullable, so an absent value stays distinct from zero.
        /// </summary>
        public double? vAFRMM { get; set; }

        public string xLocDesemb { get; set; }
    }
}
