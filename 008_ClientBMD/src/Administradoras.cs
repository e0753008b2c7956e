/*
 * Maps one administradora row to its ID, CNPJ and name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the administradoras table.
    /// </summary>
    public class Administradoras
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None the database makes no key, so code must set
        /// ID_administradora before inserting.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ID_administradora { get; set; }

        public string CNPJ { get; set; }

        public string Nome { get; set; }
    }
}
