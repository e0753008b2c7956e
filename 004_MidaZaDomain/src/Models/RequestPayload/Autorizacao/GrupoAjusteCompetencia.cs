#pragma warning disable IDE1006 // Naming Styles: Mantém o padrão de nomenclatura do Emissor.

#region Usings
using System.Diagnostics.CodeAnalysis;

#endregion

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    /// <summary>
    /// Grupo de ajuste de competência (gAjusteComp) da NFCe.
    /// </summary>
    /// <remarks>
    /// Indicação de débito e/ou crédito na apuração de IBS e CBS (consumidor),
    /// de forma a refletir valores efetivamente praticados em relação àqueles calculados,
    /// informando o período de apuração do ajuste e o respectivo valor. Deve ser informado
    /// quando houver débito ou crédito no período apuração para refletir a tributação efetiva,
    /// refletindo descontos ou juros/multas por atrasos realizados após a emissão do documento.
    /// Somente no momento da operação a nota deve ser ajustada.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class GrupoAjusteCompetencia
    {
        /// <summary>
        /// Competência de apuração do ajuste - AAAA-MM (cMP no schema)
        /// Exemplo: Ajuste de gIBS e gCBS refere-se à compra de bens perecíveis realizada no dia 21/08/2025,
        /// entretanto em 21/09/2025 o adquirente adimpliu a operação e ao realizar a baixa de estoque percebeu
        /// que a diferença de valor refere-se à desconsideração do prazo médio para aplicação do redutor em razão de a NFCe
        /// ter sido emitida em 21/08/2025, sendo assim, na RTC deverá ser informado o valor do crédito bem como o período de apuração 2025-09
        /// </summary>
        public string competApur { get; set; }

        /// <summary>
        /// vCBS - Valor de crédito ou débito da CBS (conforme especificação técnica)
        /// Em reais. Exemplo: 1.23
        /// </summary>
        public double vCbs { get; set; }

        /// <summary>
        /// vIBS - Valor de crédito ou débito da IBS (conforme especificação técnica)
        /// Em reais. Exemplo: 1.23
        /// </summary>
        public double vIbs { get; set; }
    }
}
