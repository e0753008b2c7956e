/*
 * Maps one row with a generated key, a CNPJ, a note number and series, start and optional end
 * times, two XML and response string pairs, and two int status fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the IntegracaoSAP table.
    /// </summary>
    public class IntegracaoSap
    {
        [Key]
        public int id_SAP { get; set; }

        public string CNPJ { get; set; }

        public int Id_produto { get; set; }

        /// <summary>
        /// long, unlike the int Serie beside it.
        /// </summary>
        public long NumeroNota { get; set; }

        public int Serie { get; set; }

        public int Tipo_Processamento { get; set; }

        public DateTime data_inicio { get; set; }

        /// <summary>
        /// Nullable, unlike data_inicio, which must always hold a value.
        /// </summary>
        public DateTime? data_fim { get; set; }

        public string xml { get; set; }

        public string Retorno { get; set; }

        public int StatusSincronizacaoSAP { get; set; }

        public string xmlEvento { get; set; }

        public string RetornoEvento { get; set; }

        public int StatusSincronizacaoSAPEv { get; set; }

        /// <summary>
        /// Kept as a string, not an int, so leading zeros and non-numeric codes survive.
        /// </summary>
        public string Cod_Status_Sefaz { get; set; }
    }
}
