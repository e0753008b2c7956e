/*
 * Carries five strings and a nullable int, ID_CSRT_SEFAZ.
 */
namespace Client.Common.External.Model
{
    public class DadosRespTecnico
    {
        public string CNPJ_CPF { get; set; }

        public string CONTATO { get; set; }

        public string CSRT { get; set; }

        public string EMAIL { get; set; }

        public string FONE { get; set; }

        /// <summary>
        /// Nullable, so an absent id stays null rather than 0.
        /// </summary>
        public int? ID_CSRT_SEFAZ { get; set; }
    }
}
