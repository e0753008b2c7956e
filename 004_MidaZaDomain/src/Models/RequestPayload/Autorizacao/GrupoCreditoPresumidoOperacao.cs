#pragma warning disable IDE1006 // Naming Styles: Mantém o padrão de nomenclatura do Emissor.

#region Usings
using System.Diagnostics.CodeAnalysis;

#endregion

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    /// <summary>
    /// Grupo de informações de crédito presumido da operação (gCredPresOper) da NFCe.
    /// </summary>
    /// <remarks>
    /// Informação de crédito presumido da operação referente às operações com insumos agropecuários.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class GrupoCreditoPresumidoOperacao
    {
        /// <summary>
        /// cCredPres - Código de Classificação do Crédito Presumido
        /// Preencher com o código correspondente à classificação do crédito presumido informado
        /// conforme Tabela cClassPresCred (_código informado no DFe_)
        /// Exemplo: 2211100
        /// </summary>
        public string cCredPres { get; set; }

        /// <summary>
        /// Grupo de informações do crédito presumido da operação do gCBS (gCBSCredPres)
        /// </summary>
        public GrupoCredPres gCBSCredPres { get; set; }

        /// <summary>
        /// Grupo de informações do crédito presumido da operação do gIBS (gIBSCredPres)
        /// </summary>
        public GrupoCredPres gIBSCredPres { get; set; }

        /// <summary>
        /// vBCCredPres - Valor da base de cálculo do crédito presumido
        /// Em reais. Exemplo: 1222.2022
        /// </summary>
        public double vBCCredPres { get; set; }
    }
}
