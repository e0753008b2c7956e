/*
 * Maps one row keyed by a caller-supplied int, holding a CNPJ string and a byte flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the emissorPrincipal table.
    /// </summary>
    public class EmissorPrincipal
    {
        /// <summary>
        /// DatabaseGeneratedOption.None means the database assigns nothing, so the caller must set
        /// the id and a repeated value fails on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id_emissorPrincipal { get; set; }

        public string CNPJ { get; set; }

        public byte Indica_Acesso_Servidor { get; set; }
    }
}
