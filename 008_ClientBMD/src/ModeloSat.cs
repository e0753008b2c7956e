/*
 * Maps one row keyed by a caller-supplied byte. Its byte Id_fabricante has the same type as
 * Fabricantes_Autorizados' key, and the row also holds name, version and CNPJ strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the modeloSAT table.
    /// </summary>
    public class ModeloSat
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public byte Id_modeloSAT { get; set; }

        public byte Id_fabricante { get; set; }

        public string Nome_Modelo { get; set; }

        public string Versao_SAT { get; set; }

        public string Versao_layout { get; set; }

        public string CNPJ_SH_Homol { get; set; }

        /// <summary>
        /// The Column attribute maps IeHomologacao to IE_Homol, so the property can be renamed
        /// freely but the attribute must keep the column name.
        /// </summary>
        [Column("IE_Homol")]
        public string IeHomologacao { get; set; }

        public string CNPJ_Fabricante_Homol { get; set; }
    }
}
