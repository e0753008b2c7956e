/*
 * Maps one wide row: identification and address strings, tax fields, byte flags, nullable
 * per-document ints, a logo image and key strings. The only link elsewhere is the nullable
 * Id_emissorPrincipal, with no navigation property.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the emit table.
    /// </summary>
    public class Emit
    {
        /// <summary>
        /// Generated int key by EF Core convention.
        /// </summary>
        [Key]
        public int Id_emit { get; set; }

        public string CNPJ { get; set; }

        public string xFant { get; set; }

        public string xNome { get; set; }

        public string dadosEmissor { get; set; }

        /// <summary>
        /// The flags are byte, not bool, so they map to numeric columns and can hold any value from
        /// 0 to 255; comparisons must use numbers.
        /// </summary>
        public byte Indica_Usuario_Autenticacao { get; set; }

        public byte Lx_Tipo_Filial { get; set; }

        public byte Indica_Emissor { get; set; }

        public string xLgr { get; set; }

        public string nro { get; set; }

        public string xCpl { get; set; }

        public string xBairro { get; set; }

        public string xMun { get; set; }

        public string CEP { get; set; }

        public string IE { get; set; }

        public string IM { get; set; }

        /// <summary>
        /// decimal? so an absent value reads back as null rather than 0.
        /// </summary>
        public decimal? cRegTrib { get; set; }

        public string indRatISSQN { get; set; }

        /// <summary>
        /// Nullable, so a row may exist with no value here; EF enforces no relation.
        /// </summary>
        public int? Id_emissorPrincipal { get; set; }

        public string UF { get; set; }

        public DateTime? ValidadeCertificado { get; set; }

        public byte Permite_Contingencia { get; set; }

        public byte Permite_CFe_SAT { get; set; }

        public byte UtilizaNovaRegraNT { get; set; }

        public DateTime? dataAlteracao { get; set; }

        public byte Central_Contingencia { get; set; }

        /// <summary>
        /// byte[] maps to a binary column; every query that loads whole Emit entities also loads
        /// the image unless it projects it out.
        /// </summary>
        public byte[] Logo_Imagem { get; set; }

        /// <summary>
        /// These nullable ints keep "not set" (null) apart from 0.
        /// </summary>
        public int? NFCe { get; set; }

        public int? NFe { get; set; }

        public int? CFe { get; set; }

        public int? NFe_Entrada { get; set; }

        public int? Estado_Utiliza_CFe_SAT { get; set; }

        public int? AssCFe { get; set; }

        public byte Utiliza_Integrador_Sefaz { get; set; }

        public string ChaveAcessoValidador { get; set; }

        /// <summary>
        /// PublicKey and PrivateKey are plain string columns, so any full Emit load reads both.
        /// </summary>
        public string PublicKey { get; set; }

        public string PrivateKey { get; set; }
    }
}
