/*
 * Maps one row keyed by id_nota that holds the request data, the sent XML, four JSON response
 * strings, status fields, and optional query and next-query times.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the RetornoAutorizacoes table.
    /// </summary>
    public class RetornoAutorizacoes
    {
        /// <summary>
        /// Generated int key by EF Core convention.
        /// </summary>
        [Key]
        public int id_nota { get; set; }

        public int id_produto { get; set; }

        public DateTime data_solicitacao { get; set; }

        public int situacao { get; set; }

        public string cnpj { get; set; }

        public long numeroNota { get; set; }

        public int serie { get; set; }

        public string xml_enviado { get; set; }

        public string jsonretornoAutorizacao { get; set; }

        public string jsonretornoCancelamento { get; set; }

        public string jsonretornoInutilizacao { get; set; }

        public string jsonretornoConsulta { get; set; }

        public string URL_Autorizacao { get; set; }

        /// <summary>
        /// Initialized to "", so a new row saves an empty string rather than null unless something
        /// else is assigned.
        /// </summary>
        public string CodStatus { get; set; } = "";

        /// <summary>
        /// Nullable DateTime paired with the byte ConsultaExternaSincronizada below.
        /// </summary>
        public DateTime? ConsultaExterna { get; set; }

        public byte ConsultaExternaSincronizada { get; set; }

        /// <summary>
        /// Required DateTime; if it is never set it keeps default(DateTime).
        /// </summary>
        public DateTime data_alteracao { get; set; }

        public string XmlEventoDistribuicao { get; set; }

        public string retorno { get; set; }

        /// <summary>
        /// Nullable, so null stands for no time set.
        /// </summary>
        public DateTime? ProximaConsulta { get; set; }

        public bool AutorizadaIntegrador { get; set; }

        /// <summary>
        /// Plain int defaulting to 0 on new instances.
        /// </summary>
        public int StatusSincronizacaoMID { get; set; }
    }
}
