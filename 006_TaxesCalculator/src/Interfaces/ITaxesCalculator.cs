/*
 * Item tax calculation: InitializeTaxes takes an ICalculateNT or a DadosEmissor,
 * CalculateExpressionsAsync takes one item, and FinishTaxes either returns a TaxesResponse or
 * takes dadosNFCe with chosen TaxTypes.
 */
using System.Threading.Tasks;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using TaxesCalculator.Models.Response;

namespace TaxesCalculator.Interfaces
{
    public interface ITaxesCalculator
    {
        Task CalculateExpressionsAsync(IDadosNFCeCalculator dadosNFCeCalculator, IItemNFCe item);
        TaxesResponse FinishTaxes();
        void FinishTaxes(IDadosNFCeCalculator dadosNFCe, params TaxType[] taxTypes);
        void InitializeTaxes(ICalculateNT calculateNT);
        void InitializeTaxes(DadosEmissor dadosEmissor);
    }
}
