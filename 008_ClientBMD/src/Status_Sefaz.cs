/*
 * Maps one row keyed by a caller-supplied string code, with four text columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the status_sefaz table.
    /// </summary>
    public class Status_Sefaz
    {
        /// <summary>
        /// String key with no generation; it must be set before Add, because EF cannot track an
        /// entity whose key is null.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string cod_status_sefaz { get; set; }

        public string descr_status_sefaz { get; set; }

        public string autorizacao { get; set; }

        public string canc_inut { get; set; }

        public string consulta { get; set; }
    }
}
