/*
 * Holds one payment request as plain settable properties, with no logic of its own.
 */
using System;

namespace Client.BLL.Classes.IntegradorFiscal
{
    /// <summary>
    /// Payment sent to the fiscal validator through the Integrador (VFPe.IniciarVenda).
    /// </summary>
    public class EnviarPagamentoEntity
    {
        public string Identificador { get; set; }

        public string ChaveAcessoValidador { get; set; }

        /// <summary>
        /// Typed as a Guid, unlike the text identifiers beside it.
        /// </summary>
        public Guid ChaveRequisicao { get; set; }

        public int Estabelecimento { get; set; }

        public string SerialPos { get; set; }

        public string Cnpj { get; set; }

        /// <summary>
        /// Amounts are decimal, not double, so cents are kept exactly.
        /// </summary>
        public decimal IcmsBase { get; set; }

        public decimal ValorTotalVenda { get; set; }

        /// <summary>
        /// Nullable flags: null leaves the choice unset, which is distinct from false.
        /// </summary>
        public bool? HabilitarMultiplosPagamentos { get; set; }

        public bool? HabilitarControleAntiFraude { get; set; }

        public string CodigoMoeda { get; set; }

        public bool? EmitirCupomNFCE { get; set; }

        public string OrigemPagamento { get; set; }
    }
}
