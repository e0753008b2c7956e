/*
 * Adds tax calculation expressions to NFC-e items for two tax groups, IS and IBS/CBS. The base
 * class reads an item's calculate flag and formula code through abstract accessors. CanCalculate
 * needs the flag to be exactly true and the code to be non-empty. FillExpressions looks the code
 * up in the default formula map and, when the code is found, lets the subclass add the formula.
 * FillExpressions does not itself check the calculate flag.
 */
using MidaZa.Common.Interfaces;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config.Aliquota;
using MidaZa.Domain.Models.SolucaoFiscal.Taxes;

namespace MidaZa.Common.Handlers.Authorization.FillItemsExpressions
{
    public class FillItemsExpressionsIs : FillItemsExpressionsBase
    {
        protected override void FillExpressions(IItemNFCe item, string expression)
        {
            item.Expressions.Add(new TaxCalculationExpression(TaxType.IS, expression));
        }

        protected override bool? GetCalculateField(IItemNFCe item)
        {
            // An item without an IS group gives null, so CanCalculate returns false.
            return item.IS?.CalculaIS;
        }

        protected override string GetCodFormulaField(IItemNFCe item)
        {
            return item.IS?.CodFormulaIS;
        }
    }

    public class FillItemsExpressionsIbsCbs : FillItemsExpressionsBase
    {
        protected override void FillExpressions(IItemNFCe item, string expression)
        {
            // The same formula text is added twice, once tagged for IBS and once for CBS, so each
            // tax gets its own expression entry.
            item.Expressions.Add(new TaxCalculationExpression(TaxType.IBS_CBS_IBS, expression));
            item.Expressions.Add(new TaxCalculationExpression(TaxType.IBS_CBS_CBS, expression));
        }

        protected override bool? GetCalculateField(IItemNFCe item)
        {
            return item.IBSCBS?.CalculaIBSCBS;
        }

        protected override string GetCodFormulaField(IItemNFCe item)
        {
            return item.IBSCBS?.CodFormulaIBSCBS;
        }
    }

    public abstract class FillItemsExpressionsBase : IFillItemsExpressions
    {
        public bool CanCalculate(IItemNFCe item) => CanCalculate(GetCalculateField(item), GetCodFormulaField(item));
        protected abstract void FillExpressions(IItemNFCe item, string expression);
        protected abstract bool? GetCalculateField(IItemNFCe item);
        protected abstract string GetCodFormulaField(IItemNFCe item);
        protected static bool CanCalculate(bool? calculaField, string codFormulaField)
        {
            // A null flag, a false flag, or a null or empty code all give false; only true with a
            // non-empty code passes.
            return calculaField == true && !string.IsNullOrEmpty(codFormulaField);
        }

        public void FillExpressions(AliquotaModelResponse formulasDefault, IItemNFCe item)
        {

            // An unknown or null code adds nothing and raises no error.
            var expression = GetExpression(formulasDefault, GetCodFormulaField(item));

            if (expression is null)
            {
                return;
            }

            FillExpressions(item, expression);

        }
        protected static string GetExpression(AliquotaModelResponse formulasDefault, string codFormulaField)
        {
            // A null code returns before the lookup. An empty code still reaches the lookup and
            // adds something only if the map has an empty key.
            if (codFormulaField is null)
            {
                return null;
            }

            if (!formulasDefault.KeyValues.TryGetValue(codFormulaField, out var value))
            {
                return null;
            }

            return value;
        }
    }
}
