/*
 * Maps one certificado row; every column besides the int key is a plain string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the certificado table.
    /// </summary>
    public class Certificado
    {
        /// <summary>
        /// The key follows the convention for int keys, so inserts leave it to the database.
        /// </summary>
        [Key]
        public int IdCertificado { get; set; }

        public string CNPJRaiz { get; set; }

        public string NumeroSerie { get; set; }

        public string Conteudo { get; set; }

        public string Senha { get; set; }

        public string Chave { get; set; }

        public string Vetor { get; set; }
    }
}
