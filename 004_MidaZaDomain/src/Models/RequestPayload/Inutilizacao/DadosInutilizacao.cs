/*
 * Inutilizacao request built on DadosBase and exposed through ICustomData. It describes a run of
 * note numbers from NNfIni to NNfFin for a year, serie and CNPJ. The ICustomData getters give
 * fixed answers where this request has no such data.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Interfaces.RequestPayload;

namespace MidaZa.Domain.Models.RequestPayload.Inutilizacao
{
	[ExcludeFromCodeCoverage]
    public class DadosInutilizacao : DadosBase, ICustomData
    {
        public int Ano { get; set; }
        public string Cnpj { get; set; }
        public bool? Controle_Retorno_PDV { get; set; }
        public long NNfFin { get; set; }
        public long NNfIni { get; set; }
        public int Serie { get; set; }
        public string Versao { get; set; }
        public string XJust { get; set; }

        public string GetChave()
        {
            // This payload carries no chave, so null is returned.
            return null;
        }

        public string GetCnpj()
        {
            return string.IsNullOrWhiteSpace(Cnpj) ? null : Cnpj;
        }

        public string GetEmail()
        {
            // Returns an empty string rather than null.
            return string.Empty;
        }

        public long GetNumeroNota()
        {
            // The start of the range stands in as the note number.
            return NNfIni;
        }

        public string GetSerie()
        {
            return Serie.ToString();
        }

        /// <summary>
        /// Always reports Normal, whatever the payload contains.
        /// </summary>
        public TipoEmissao GetTipoEmissao()
        {
            return TipoEmissao.Normal;
        }

        /// <summary>
        /// True when start and end differ. For example, 10 to 10 gives false and 10 to 15 gives
        /// true.
        /// </summary>
        public bool HasRange => !NNfFin.Equals(NNfIni);
    }
}
