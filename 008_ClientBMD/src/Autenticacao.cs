/*
 * Maps one autenticacao row: user credentials, an applicationId, proxy settings, and key and
 * payload strings, each kept as the table stores it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the autenticacao table.
    /// </summary>
    public class Autenticacao
    {
        /// <summary>
        /// An int key without DatabaseGenerated falls under the usual convention, so the database
        /// supplies the value on insert.
        /// </summary>
        [Key]
        public int Id_autenticacao { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string applicationId { get; set; }

        public byte Proxy_Utiliza { get; set; }

        public string Proxy_Servidor { get; set; }

        public int? Proxy_Porta { get; set; }

        public string Proxy_Dominio_Usuario { get; set; }

        public string Proxy_Senha_Usuario { get; set; }

        public string Proxy_Usuario { get; set; }

        public string Identificacaodigital { get; set; }

        public string PublicKey { get; set; }

        public string AuthenticationPayload { get; set; }
    }
}
