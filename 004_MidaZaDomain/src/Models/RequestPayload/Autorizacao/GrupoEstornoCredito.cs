#pragma warning disable IDE1006 // Naming Styles: Mantém o padrão de nomenclatura do Emissor.

#region Usings
using System.Diagnostics.CodeAnalysis;

#endregion

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    /// <summary>
    /// Grupo de informações de estorno de crédito da operação (gEstornoCred) da NFCe.
    /// </summary>
    /// <remarks>
    /// Estorno na NFe de venda. No caso dos pagamentos com cartão de crédito o fornecedor
    /// pode não ter acesso à alíquota de cada compra efetuada com cartão, com isso a
    /// administradora do cartão de crédito nos valores estornados (Art. 54, §2º da LC N.214/2025).
    /// A validação será em sua maioria realizada em RTC.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class GrupoEstornoCredito
    {
        /// <summary>
        /// vCBSEstCred - Valor da CBS do estorno de crédito
        /// O valor será validado com base nos pagamentos do tipo igual a 03 - cartão de crédito
        /// conforme dados extraídos do DFe da operação de venda que originou este crédito.
        /// Serão considerados apenas os itens que estejam diretamente ligados ao pagamento tipo 03,
        /// ou seja, itens associados a forma de pagamento com informações de cartão de crédito.
        /// Exemplo: 2.00
        /// </summary>
        public double vCBSEstCred { get; set; }

        /// <summary>
        /// vIBSEstCred - Valor do IBS do estorno de crédito
        /// Em reais. O valor será validado com base nos pagamentos do tipo igual a 03 - cartão de crédito
        /// conforme dados extraídos do DFe da operação de venda que originou este crédito.
        /// Serão considerados apenas os itens que estejam diretamente ligados ao pagamento tipo 03,
        /// ou seja, itens associados a forma de pagamento com informações de cartão de crédito.
        /// Exemplo: 2.00
        /// </summary>
        public double vIBSEstCred { get; set; }
    }
}
