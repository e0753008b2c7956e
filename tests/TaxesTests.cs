/*
 * Tests TaxesCalculator on NFC-e items built by one helper with fixed PIS, COFINS, IBS and CBS
 * rates. Each run calls InitializeTaxes, then CalculateExpressionsAsync per item, and FinishTaxes
 * for totals. The tests check worked values, base expressions that depend on other taxes, refusal
 * of mutual dependencies, and which NT calculator the factory picks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MidaZa.Common.Handlers.Authorization.FillItemsExpressions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Config.Aliquota;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.SolucaoFiscal.Taxes;
using TaxesCalculator.Core.Factories;
using TaxesCalculator.Core.Handlers;
using Xunit;

namespace Tests
{
    public class TaxesTests
    {
        /// <summary>
        /// This expression, product value minus discount, serves as the ICMS, PIS and COFINS base
        /// and as the IBS/CBS formula.
        /// </summary>
        private const string Base = "VProd - VDesc";

        /// <summary>
        /// Rates are fixed at PIS 0.65%, COFINS 3%, state IBS 0.1%, municipal IBS 0 and CBS 0.9%,
        /// with only the ICMS rate varying. Expressions are added in the order given, which the
        /// dependency tests use to list taxes before the ones they depend on.
        /// </summary>
        private static ItemNFCe Item(double vProd, double vDesc, double pICMS, params (TaxType Tax, string Expression)[] expressions)
        {
            var item = new ItemNFCe
            {
                vProd = vProd, vDesc = vDesc,
                CST_CSOSN = "00", pICMS = pICMS,
                CST_PIS = "01", pPIS = 0.65,
                CST_COF = "01", pCOFINS = 3,
                IBSCBS = new ImpostoIbsCbsFormula
                {
                    CalculaIBSCBS = true, CodFormulaIBSCBS = "base-ibscbs",
                    GIBSCBS = new GrupoIbsCbs { GIBSUF = new() { PIBSUF = 0.1 }, GIBSMun = new() { PIBSMun = 0 }, GCBS = new() { PCBS = 0.9 } }
                },
                Expressions = new List<TaxCalculationExpression>()
            };
            foreach (var (tax, expression) in expressions)
                item.Expressions.Add(new TaxCalculationExpression(tax, expression));
            return item;
        }

        [Fact]
        public async Task Calculator_ComputesItemsAndTotalsOfAnNfce()
        {
            // The dictionary key matches the CodFormulaIBSCBS set in Item, so
            // FillExpressionsIbsCbs can find the formula for each item.
            var formulas = new AliquotaModelResponse { KeyValues = new Dictionary<string, string> { ["base-ibscbs"] = Base } };
            var nota = new DadosNFCe();
            var items = new[]
            {
                Item(200, 0, 18, (TaxType.ICMS, Base), (TaxType.PIS, Base), (TaxType.COFINS, Base)),
                Item(50, 10, 12, (TaxType.ICMS, Base), (TaxType.PIS, Base), (TaxType.COFINS, Base))
            };
            var calculator = new TaxesCalculator.Core.TaxesCalculator();

            // Calls run in order: initialize once, calculate each item, then finish, since totals
            // build up inside the calculator between these calls.
            calculator.InitializeTaxes(new DadosEmissor());
            foreach (var item in items)
            {
                new FillItemsExpressionsIbsCbs().FillExpressions(formulas, item);
                await calculator.CalculateExpressionsAsync(nota, item);
            }
            var totals = calculator.FinishTaxes();
            // This overload leaves nota.IBSCBSTot pointing to the same object the parameterless
            // call returned, as asserted below.
            calculator.FinishTaxes(nota, TaxType.IBSCBSTot);

            // The first item's base is 200 - 0 = 200, giving ICMS 18% = 36.00, PIS 0.65% = 1.30
            // and COFINS 3% = 6.00. The second item's base is 50 - 10 = 40, giving 12% = 4.80,
            // 0.26 and 1.20.
            Assert.Equal((36.00, 1.30, 6.00), (items[0].vICMS, items[0].vPIS, items[0].vCOFINS));
            Assert.Equal((4.80, 0.26, 1.20), (items[1].vICMS, items[1].vPIS, items[1].vCOFINS));
            // IBS is the state rate plus a zero municipal rate, so 0.1% of 200 = 0.20 and CBS 0.9%
            // = 1.80; on the 40 base these are 0.04 and 0.36.
            Assert.Equal((0.20, 1.80), (items[0].IBSCBS.GIBSCBS.VIBS, items[0].IBSCBS.GIBSCBS.GCBS.vCBS));
            Assert.Equal((0.04, 0.36), (items[1].IBSCBS.GIBSCBS.VIBS, items[1].IBSCBS.GIBSCBS.GCBS.vCBS));
            // Totals are sums over both items: base 200 + 40, ICMS 36 + 4.80, and vNF 250 - 10 =
            // 240.
            Assert.Equal((240.00, 40.80, 1.56, 7.20), (totals.vBC, totals.vICMS, totals.vPIS, totals.vCOFINS));
            Assert.Equal((250.00, 10.00, 240.00), (totals.vProd, totals.vDesc, totals.vNF));
            Assert.Same(totals.IBSCBSTot, nota.IBSCBSTot);
            Assert.Equal((240.00, 0.24, 2.16), (nota.IBSCBSTot.vBCIBSCBS, nota.IBSCBSTot.GIBS.vIBS, nota.IBSCBSTot.GCBS.vCBS));
            Assert.Null(nota.ISTot);
        }

        [Fact]
        public async Task Calculator_ResolvesExpressionsThatDependOnOtherTaxes()
        {
            // Expressions are listed in reverse order of need, so the calculator must sort them.
            // ICMS is 18% of 100 = 18. The PIS base is 100 - 18 = 82, giving 0.533, rounded to
            // 0.53. The COFINS base is 100 - 0.53 = 99.47, giving 2.98.
            var item = Item(100, 0, 18, (TaxType.COFINS, "VProd - PIS"), (TaxType.PIS, "VProd - ICMS"), (TaxType.ICMS, "VProd"));
            var calculator = new TaxesCalculator.Core.TaxesCalculator();
            calculator.InitializeTaxes();

            await calculator.CalculateExpressionsAsync(new DadosNFCe(), item);

            Assert.Equal((100.00, 18.00), (item.vBC, item.vICMS));
            Assert.Equal((82.00, 0.53), (item.vBC_PIS, item.vPIS));
            Assert.Equal((99.47, 2.98), (item.vBC_COF, item.vCOFINS));
            // Each expression is consumed once it is evaluated, leaving the list empty.
            Assert.Empty(item.Expressions);

            // A chain one step longer is no cycle either.
            var chain = Item(100, 0, 18, (TaxType.COFINS, "VProd - PIS"), (TaxType.PIS, "VProd - ICMS"), (TaxType.ICMS, "VProd - IPI"), (TaxType.IPI, "VProd"));
            await calculator.CalculateExpressionsAsync(new DadosNFCe(), chain);
            // No IPI rate is set, so IPI comes out at 0 and the ICMS base stays 100.
            Assert.Equal((100.00, 18.00), (chain.vBC, chain.vICMS));
            Assert.Empty(chain.Expressions);
        }

        [Fact]
        public async Task Calculator_RefusesTaxesThatDependOnEachOther()
        {
            var item = Item(100, 0, 18, (TaxType.ICMS, "VProd - PIS"), (TaxType.PIS, "VProd - ICMS"));
            var calculator = new TaxesCalculator.Core.TaxesCalculator();
            calculator.InitializeTaxes();

            // ICMS and PIS each need the other, so no order works and the calculator throws.
            await Assert.ThrowsAsync<InvalidOperationException>(() => calculator.CalculateExpressionsAsync(new DadosNFCe(), item));
        }

        [Fact]
        public void NtFactory_PicksTheVersionTheIssuerUses()
        {
            var factory = new CalculateNtFactory();

            // The v1.30 flag wins when both flags are set, the v1.20 flag alone picks v1.20, and
            // an issuer with neither flag gets the default calculator.
            Assert.IsType<CalculateNT2025002V130>(factory.Get(new DadosEmissor { Utiliza_NT_2025_002_v1_20 = true, Utiliza_NT_2025_002_v1_30 = true }));
            Assert.IsType<CalculateNT2025002V120>(factory.Get(new DadosEmissor { Utiliza_NT_2025_002_v1_20 = true }));
            Assert.IsType<CalculateNT2025002Default>(factory.Get(new DadosEmissor()));
        }
    }
}
