/*
 * Evaluates the tax expressions of NF-e items and collects the results in a TaxesResponse. One
 * InitializeTaxes overload must run first: it picks the NT handler, resets shared state and
 * creates the response. CalculateExpressionsAsync then evaluates each item's expressions in
 * rounds, substituting computed tax values into the expression text, and appends the item to the
 * response. FinishTaxes copies the requested totals into the caller's data.
 */
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TaxesCalculator.Core.Context;
using TaxesCalculator.Core.Factories;
using TaxesCalculator.Core.Handlers;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models.Response;
using TaxesCalculator.Strategy;

namespace TaxesCalculator.Core
{
    public class TaxesCalculator : ITaxesCalculator
    {
        private readonly ICalculateNtFactory _calculateNtFactory;
        private ICalculateNT _calculateNT;
        private Dictionary<TaxType, Action<IDadosNFCeCalculator>> _finishTaxes;
        /// <summary>
        /// Holds the last deferral: the referenced tax and the first tax that tax's own expression
        /// references. Example: if A refers to B and B refers to A, deferring A stores (B, A);
        /// evaluating B then finds precedent A, whose expression starts with B, and throws.
        /// </summary>
        private (string source, string dest) _taxDependence;
        private TaxesResponse _taxesResponse;

        public TaxesCalculator()
        {
            _calculateNtFactory = new CalculateNtFactory();
        }

        /// <summary>
        /// Keeps only tokens that parse, ignoring case, as TaxType names, that is, references to
        /// other taxes.
        /// </summary>
        private static IEnumerable<string> GetTokenizedExpression(string expression) =>
            TaxStrategy.TokenizedExpression(expression)
            .Where(token => Enum.TryParse<TaxType>(token, true, out _))
            .ToList();

        /// <summary>
        /// Returns true only when every referenced tax was replaced by a value, and in that case
        /// runs the expression's own strategy. A reference to a tax whose expression still holds
        /// references defers this expression. Substitutions made before a deferral stay in the
        /// text, so the next round sees fewer tokens.
        /// </summary>
        private async Task<bool> CalculateTaxByPrecedenceAsync(MidaZa.Domain.Models.SolucaoFiscal.Taxes.TaxCalculationExpression expression, PaymentContext context, IItemNFCe item)
        {
            var tokens = GetTokenizedExpression(expression.Expression);
            var taxPrecedentsResolved = true;
            foreach (var precedentTax in tokens)
            {
                var expressionTaxType = (TaxType)Enum.Parse(typeof(TaxType), precedentTax, ignoreCase: true);
                var aux = item.Expressions.FirstOrDefault(e => e.TaxId.Equals(expressionTaxType) && !ReferenceEquals(e, expression));
                ITaxStrategy precedingStrategy;
                if (aux != null)
                {
                    precedingStrategy = TaxStrategyFactory.GetStrategy(expressionTaxType, context.CstTaxGroup, _calculateNT);
                    var tokensPrecedings = GetTokenizedExpression(aux.Expression);
                    if (tokensPrecedings.Any())
                    {
                        if (_taxDependence.dest.Equals(precedentTax) && tokensPrecedings.First().Equals(_taxDependence.source))
                        {
                            throw new InvalidOperationException($"Circular dependency detected between {expression.TaxId} and {precedentTax} taxes.");
                        }
                        _taxDependence = (precedentTax, tokensPrecedings.First());
                        taxPrecedentsResolved = false;
                        continue;
                    }
                    context.Expression = aux;
                    await precedingStrategy.ProcessTaxAsync(context);
                }
                else
                {
                    precedingStrategy = TaxStrategyFactory.GetStrategy(expressionTaxType, context.CstTaxGroup, _calculateNT);
                }
                // Replaces only whole tokens bounded by start, end, whitespace, an operator or a
                // parenthesis, writing the value in invariant culture inside parentheses. Example:
                // token T worth 12.5 turns "T * 2" into "(12.5) * 2", while a longer name
                // containing T is left alone.
                expression.Expression = Regex.Replace(expression.Expression, "(?<=^|[\\s\\+\\-\\*/\\(\\)])" + Regex.Escape(precedentTax) + "(?=$|[\\s\\+\\-\\*/\\(\\)])", $"({precedingStrategy.GetTaxValue(context).ToString(CultureInfo.InvariantCulture)})");
            }
            if (taxPrecedentsResolved)
            {
                var strategy = TaxStrategyFactory.GetStrategy(expression.TaxId, context.CstTaxGroup, _calculateNT);
                context.Expression = expression;
                await strategy.ProcessTaxAsync(context);
            }
            return taxPrecedentsResolved;
        }

        private ICalculateNT GetCalculateNt(DadosEmissor dadosEmissor) =>
            _calculateNtFactory.Get(dadosEmissor);

        /// <summary>
        /// The lambdas read _taxesResponse when invoked, so they use the response from the latest
        /// InitializeTaxes call.
        /// </summary>
        private Dictionary<TaxType, Action<IDadosNFCeCalculator>> InitializeFinishTaxes() =>
            new Dictionary<TaxType, Action<IDadosNFCeCalculator>>
            {
                { TaxType.ISTot, dados => dados.ISTot = _taxesResponse.ISTot },
                { TaxType.IBSCBSTot, dados => dados.IBSCBSTot = _taxesResponse.IBSCBSTot }
            };
        private void InitializeTaxesDefault()
        {
            _taxDependence = (string.Empty, string.Empty);
            _finishTaxes = InitializeFinishTaxes();
        }

        public async Task CalculateExpressionsAsync(IDadosNFCeCalculator dadosNFCeCalculator, IItemNFCe item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Tracking is reset for each item, so a pair left over from the previous item cannot
            // raise a false cycle.
            _taxDependence = (string.Empty, string.Empty);
            var context = new PaymentContext();
            item.SetPosition(_taxesResponse.ItemNFCeList.Count + 1);
            context.CreateContext(dadosNFCeCalculator, item, _calculateNT);

            // When present, this is the item's own list, so resolved expressions are removed from
            // item.Expressions, which ends up empty.
            var taxExpressions = item.Expressions ?? new List<MidaZa.Domain.Models.SolucaoFiscal.Taxes.TaxCalculationExpression>();

            // Round-robin over the pending expressions. Removing a resolved one leaves i on the
            // next expression, a deferred one advances i, and i wraps to 0 past the end. The loop
            // exits only when every expression has resolved.
            var i = 0;
            while (taxExpressions.Count > 0)
            {
                var expression = taxExpressions[i];
                var taxPrecedentsResolved = await CalculateTaxByPrecedenceAsync(expression, context, item);
                if (taxPrecedentsResolved)
                {
                    taxExpressions.RemoveAt(i);
                }
                else
                {
                    i++;
                }

                if (i >= taxExpressions.Count)
                {
                    i = 0;
                }
            }
            // Reached only after every expression resolved; an exception leaves this item out of
            // the response.
            _taxesResponse.AddTaxItem(context.Item);
        }

        public TaxesResponse FinishTaxes() => this._taxesResponse;
        public void FinishTaxes(IDadosNFCeCalculator dadosNFCe, params TaxType[] taxTypes)
        {
            foreach (var tax in taxTypes)
            {
                if (_finishTaxes.TryGetValue(tax, out var action))
                {
                    action(dadosNFCe);
                }
            }
        }

        public void InitializeTaxes(ICalculateNT calculateNT)
        {
            InitializeTaxesDefault();
            _calculateNT = calculateNT;
            _taxesResponse = new TaxesResponse(_calculateNT);
        }

        public void InitializeTaxes() => InitializeTaxes(new CalculateNT2025002Default());

        /// <summary>
        /// The factory picks the handler from the issuer's flags and throws ArgumentNullException
        /// for null issuer data.
        /// </summary>
        public void InitializeTaxes(DadosEmissor dadosEmissor)
        {
            InitializeTaxesDefault();
            _calculateNT = GetCalculateNt(dadosEmissor);
            _taxesResponse = new TaxesResponse(_calculateNT);
        }
    }
}
