/*
 * Cancellation scheduling payload that implements ICustomData on top of DadosBase and exposes its
 * raw fields through getter methods. The getters turn blank key and CNPJ strings into null and
 * return the number as stored. They give the series as text or as an integer, and they derive the
 * model and emission type from the access keys through ChaveDataExtractorHelper.
 */
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces.RequestPayload;

namespace MidaZa.Domain.Models.RequestPayload.Agendamento
{
    [ExcludeFromCodeCoverage]
    public class DadosAgendamentoCancelamento : DadosBase, ICustomData
    {
        public string ChNFe { get; set; }
        public string ChNFeRef { get; set; }
        public string Cnpj { get; set; }
        public bool? Controle_Retorno_PDV { get; set; }
        public long nNF { get; set; }
        public long nNF_Fim { get; set; }
        public long? nNFSubs { get; set; }
        public bool ProcessamentoBelvitia { get; set; }
        public int Serie { get; set; }
        public int SerieSubs { get; set; }
        public int? VersaoClient { get; set; }
        public string XJust { get; set; }

        /// <summary>
        /// Empty or whitespace-only keys give null. Any other value comes back exactly as stored
        /// and is not trimmed, so "  " gives null while " 123" stays " 123".
        /// </summary>
        public string GetChave()
        {
            if (string.IsNullOrWhiteSpace(ChNFe))
            {
                return null;
            }

            return ChNFe;
        }

        /// <summary>
        /// Follows the same blank-to-null rule as GetChave, applied to Cnpj.
        /// </summary>
        public string GetCnpj()
        {
            if (string.IsNullOrWhiteSpace(Cnpj))
            {
                return null;
            }

            return Cnpj;
        }

        /// <summary>
        /// Reads the model from ChNFe, always passing StatusNota.Autorizado as the status.
        /// GetModeloNfRef does the same for ChNFeRef.
        /// </summary>
        public string GetModeloNf()
        {
            return ChaveDataExtractorHelper.GetModeloFromChave(ChNFe, Domain.Models.StatusNota.Autorizado);
        }

        public string GetEmail()
        {
            // Always returns an empty string rather than null.
            return string.Empty;
        }

        public string GetModeloNfRef()
        {
            return ChaveDataExtractorHelper.GetModeloFromChave(ChNFeRef, Domain.Models.StatusNota.Autorizado);
        }

        public long GetNumeroNota()
        {
            return nNF;
        }

        /// <summary>
        /// Series as text through int.ToString, so a series of 1 gives "1" with no zero padding.
        /// </summary>
        public string GetSerie()
        {
            return Serie.ToString();
        }
        public int GetSerieInteger()
        {
            return Serie;
        }

        public TipoEmissao GetTipoEmissao()
        {
            var tipoEmissao = ChaveDataExtractorHelper.GetTipoEmissaoFromChaveNota(ChNFe);

            // Falls back to TipoEmissao.Normal whenever the extracted text does not parse as an
            // int, null included. A parsed int is cast as it is, because C# enum casts accept any
            // int.
            if (int.TryParse(tipoEmissao, out var emissao)) return (TipoEmissao)emissao;

            return TipoEmissao.Normal;
        }
    }
}
