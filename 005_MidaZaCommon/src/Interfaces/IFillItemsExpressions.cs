using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Config.Aliquota;

namespace MidaZa.Common.Interfaces
{
    /// <summary>
    /// Interface para definição de propriedade que contem as expessões que o item deverá calcular.
    /// </summary>
    public interface IFillItemsExpressions
    {
        /// <summary>
        /// Verifica se a classe pode calcular.
        /// <see langword="true"/> caso possa calcular.
        /// <see langword="false"/> caso não possa calcular.
        /// </summary>
        /// <param name="item">Item da nota.</param>
        /// <returns> Retorna a verificação se pode calcular.</returns>
        bool CanCalculate(IItemNFCe item);

        /// <summary>
        /// Preenche as propriedades das expressões fórmulas default do sistema.
        /// </summary>
        /// <param name="formulasDefault">Fórmulas default do sistema.</param>
        /// <param name="item">Item da nota para fazer as validações.</param>
        void FillExpressions(AliquotaModelResponse formulasDefault, IItemNFCe item);
    }
}
