/*
 * Flat issuer registration record of address, tax identifiers and contact fields, all text except
 * two integers.
 */
namespace Client.Common.External.Model
{
    /// <summary>
    /// Issuer's registration in the shape the XML builder reads it.
    /// </summary>
    public class MidCadastro
    {
        public string Bairro { get; set; }

        public string Cep { get; set; }

        public string Cnae { get; set; }

        public string CnpjCpf { get; set; }

        /// <summary>
        /// Nullable, so an unknown municipality code stays null rather than reading as 0.
        /// </summary>
        public int? CodMunicipioIbge { get; set; }

        public string Complemento { get; set; }

        public string Ddd { get; set; }

        public string DescMunicipio { get; set; }

        public string InscrEstadual { get; set; }

        public string InscrMunicipal { get; set; }

        public string Logradouro { get; set; }

        /// <summary>
        /// Not nullable, so an unset LxCrt reads as 0.
        /// </summary>
        public int LxCrt { get; set; }

        public string Numero { get; set; }

        public string RazaoSocialNomeCompleto { get; set; }

        public string Telefone { get; set; }

        public string Uf { get; set; }
    }
}
