/*
 * Base class for the tax strategies. ProcessTaxAsync evaluates the NCalc expression in
 * context.Expression, binding each identifier to the context property of that name. It rounds the
 * result to two places and stores it with SetBcValue, then calls CalculateTaxValue, which
 * subclasses override to derive amounts from that base.
 */
using NCalc;
using System.Text.RegularExpressions;
using TaxesCalculator.Core.Context;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy;

public abstract class TaxStrategy : ITaxStrategy
{
    /// <summary>
    /// The steps run in this order because the x rule needs word boundaries. "a x b" becomes "a*b",
    /// while stripping spaces first would leave the identifier "axb". An x joined to other
    /// characters, as in "2x3", stays.
    /// </summary>
    private static string SanitizeExpression(string expr)
    {
        expr = Regex.Replace(expr, @"[−–—]", "-"); // traço, entre, longo, etc. → '-'
        expr = Regex.Replace(expr, @"\b[xX]\b|[×✕✖]", "*"); // 'x', 'X', '×', '✕', '✖' → '*'
        expr = Regex.Replace(expr, @"[÷]", "/"); // '÷' → '/'
        expr = Regex.Replace(expr, @"\s+", ""); // remove espaços
        return expr;
    }

    /// <summary>
    /// Rounds vBc times rate/100 to two places with midpoints to even, so 1000 at 7.6 gives 76 and
    /// 0.125 gives 0.12.
    /// </summary>
    protected static double? CalculateTax(double vBc, double? aliquota)
    {
        if (aliquota == null) return null;

        return Math.Round((vBc * (aliquota.Value / 100.0)), 2);
    }

    protected static async Task CalculateTaxBaseAsync(PaymentContext context)
    {
        // A null or blank expression throws here, which also guarantees that context.Expression is
        // non-null at SetBcValue.
        var bm = context.Expression?.Expression;
        if (string.IsNullOrWhiteSpace(bm))
            throw new ArgumentException("Invalid expression!");

        bm = SanitizeExpression(bm);

        var tokens = TokenizedExpression(bm);

        var expr = new Expression(bm);

        foreach (var token in tokens)
        {
            try
            {
                // Every identifier, function names included, must match a public instance property
                // of the context, ignoring case. Otherwise a wrapped InvalidOperationException is
                // thrown.
                var prop = context.GetType().GetProperty(
                    token,
                    System.Reflection.BindingFlags.IgnoreCase |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.Instance)
                    ?? throw new InvalidOperationException($"The property '{token}' does not exist in the context.");

                var value = prop.GetValue(context);
                expr.Parameters[token] = value;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Error processing parameter '{token}': {ex.Message}", ex);
            }
        }

        // A null evaluation result converts to 0.
        var result = Math.Round(Convert.ToDouble(await expr.EvaluateAsync()), 2);

        context.Expression.SetBcValue(result);
    }

    public static IEnumerable<string> TokenizedExpression(string expression)
         => RegexHelper.IdentifiersRegex.Matches(expression).Cast<Match>().Select(m => m.Value).Distinct();

    public virtual void CalculateTaxValue(PaymentContext context)
    {
    }

    public virtual double GetTaxValue(PaymentContext context)
    {
        return 0;
    }

    public async virtual Task ProcessTaxAsync(PaymentContext context)
    {
        await CalculateTaxBaseAsync(context);
        CalculateTaxValue(context);
    }
}
