/*
 * Agricultural data payload whose one method reports whether any transit-guide data was supplied.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class PayloadAgropecuario
    {
        public string CpfResponsavelTecnico { get; set; }

        /// <summary>
        /// True when UfGuia or SerieGuia is non-blank, TipoGuia is above 0, or NumeroGuia is above
        /// 0. For example, blank strings with TipoGuia 0 and NumeroGuia 0 give false, and a lone
        /// UfGuia value gives true.
        /// </summary>
        public bool HasGuiaTransito()
        {
            return
                !(string.IsNullOrWhiteSpace(UfGuia) && TipoGuia <= 0 && string.IsNullOrWhiteSpace(SerieGuia)) ||
                NumeroGuia > 0;
        }

        public int NumeroGuia { get; set; }
        public string Receituario { get; set; }
        public string SerieGuia { get; set; }
        public int TipoGuia { get; set; }
        public string UfGuia { get; set; }
    }
}
