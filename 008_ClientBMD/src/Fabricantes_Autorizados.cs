/*
 * Maps one row keyed by a caller-supplied byte, with a name, two byte fields, a bool and an int.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the fabricantes_autorizados table.
    /// </summary>
    public class Fabricantes_Autorizados
    {
        /// <summary>
        /// A byte key with no generation limits the table to ids 0 through 255, each set by the
        /// caller.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public byte Id_fabricante { get; set; }

        public string Nome_Fabricante { get; set; }

        /// <summary>
        /// Inativo is a byte, whereas usa_persistencia_sessao is a real bool column.
        /// </summary>
        public byte Inativo { get; set; }

        public byte Ordem { get; set; }

        public bool usa_persistencia_sessao { get; set; }

        public int Session { get; set; }
    }
}
