/*
 * Computes the IBS state and municipal parts of an item and their sum. CalculateTaxValue first
 * prepares the structure and base. It then fills the state and municipal groups, presumed credit,
 * government purchase and single-phase amounts, and finally sums the two parts into VIBS. The
 * ICMS... steps share VBC and write rate changes back into the context. Deferral and presumed
 * credit go through the injected ICalculateNT. GetTaxValue reports VIBS only.
 */
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxIbsStrategy : TaxStrategy
    {
        private readonly ICalculateNT _calculateNT;

        /// <summary>
        /// Must run after CalculateIBSUF and CalculateIBSMun, which create GIBSUF and GIBSMun
        /// whenever GIBSCBS exists; this method reads both groups without null checks. Example:
        /// vIBSUF 10 and vIBSMun 5 give VIBS 15.
        /// </summary>
        private static void CalculateIBSValue(PaymentContext context)
        {
            if (context.Item.IBSCBS.GIBSCBS == null) return;
            context.Item.IBSCBS.GIBSCBS.VIBS = (context.Item.IBSCBS.GIBSCBS.GIBSUF.vIBSUF.GetValueOrDefault() + context.Item.IBSCBS.GIBSCBS.GIBSMun.vIBSMun.GetValueOrDefault()).ToDouble();
        }

        public override void CalculateTaxValue(PaymentContext context)
        {
            InitializeStructure(context);
            CalculateIBSUF(context);
            CalculateIBSMun(context);
            CalculateCredPresumido(context);
            CalculateComprasGov(context);
            CalculateMonofasia(context);
            CalculateIBSValue(context);            
        }

        /// <summary>
        /// Returns zero when the IBSCBS block or its GIBSCBS group is missing.
        /// </summary>
        public override double GetTaxValue(PaymentContext context) => 
            context.Item.IBSCBS?.GIBSCBS == null ? 0.ToDouble() : context.Item.IBSCBS.GIBSCBS.VIBS.ToDouble();

        public TaxIbsStrategy(ICalculateNT calculateNT)
        {
            _calculateNT = calculateNT ?? throw new ArgumentNullException(nameof(calculateNT));
        }

        /// <summary>
        /// Government-purchase amounts apply the full state and municipal rates to VBC, with no
        /// reduction or deferral; for example VBC 1000 and PIBSUF 0.1 give vTribIBSUF 1.
        /// </summary>
        private static void CalculateComprasGov(PaymentContext context)
        {
            var gIBSCBS = context.Item.IBSCBS.GIBSCBS;
            if (gIBSCBS != null && context.GCompraGov != null)
            {
                gIBSCBS.gTribCompraGov = gIBSCBS.gTribCompraGov ?? new GrupoTributacaoCompraGov();
                gIBSCBS.gTribCompraGov.pAliqIBSMun = context.PIBSMun.ToDouble(4);
                gIBSCBS.gTribCompraGov.pAliqIBSUF = context.PIBSUF.ToDouble(4);
                gIBSCBS.gTribCompraGov.vTribIBSUF = (gIBSCBS.VBC * (context.PIBSUF / 100)).ToDouble();
                gIBSCBS.gTribCompraGov.vTribIBSMun = (gIBSCBS.VBC * (context.PIBSMun / 100)).ToDouble();
            }
        }

        /// <summary>
        /// Each subgroup is filled only if it exists and its rate is positive. Example: QBCMono
        /// 100, AdRemIBS 0.4 and PDifIBSMono 25 give vIBSMono 40 and vIBSMonoDif 10, so with no
        /// retention group vTotIBSMonoItem is 30.
        /// </summary>
        private static void CalculateMonofasia(PaymentContext context)
        {
            GrupoIBSCBSMono gIBSCBSMono = context.Item.IBSCBS.GIBSCBSMono;
            var total = 0.ToDouble();
            if (gIBSCBSMono == null) return;

            if (gIBSCBSMono.gMonoPadrao != null
                && context.AdRemIBS > 0)
            {
                gIBSCBSMono.gMonoPadrao.vIBSMono = (context.QBCMono * context.AdRemIBS).ToDouble();
                total += gIBSCBSMono.gMonoPadrao.vIBSMono.GetValueOrDefault();
            }

            if (gIBSCBSMono.gMonoReten != null
                && context.AdRemIBSReten > 0)
            {
                gIBSCBSMono.gMonoReten.vIBSMonoReten = (context.QBCMonoReten * context.AdRemIBSReten).ToDouble();
                total += gIBSCBSMono.gMonoReten.vIBSMonoReten.GetValueOrDefault();
            }

            if (gIBSCBSMono.gMonoDif != null
                && context.PDifIBSMono > 0)
            {
                // The deferred amount uses QBCMono and AdRemIBS even when gMonoPadrao is absent,
                // and it reduces the total.
                gIBSCBSMono.gMonoDif.vIBSMonoDif = (context.QBCMono * context.AdRemIBS * (context.PDifIBSMono / 100)).ToDouble();
                total -= gIBSCBSMono.gMonoDif.vIBSMonoDif.GetValueOrDefault();
            }

            gIBSCBSMono.vTotIBSMonoItem = total.ToDouble();
        }

        /// <summary>
        /// Creates IBSCBS when null but never GIBSCBS, so VBC is set only for an existing group and
        /// the later steps skip an item without one.
        /// </summary>
        private static void InitializeStructure(PaymentContext context)
        {
            context.Item.IBSCBS ??= new ImpostoIbsCbsFormula();
            if (context.Item.IBSCBS.GIBSCBS != null)
                context.Item.IBSCBS.GIBSCBS.VBC = context.Expression.BcValue.GetValueOrDefault().ToDouble();
        }

        /// <summary>
        /// The presumed-credit step is handed the whole IBSCBS block and runs only for a positive
        /// PCredPresIBS.
        /// </summary>
        private void CalculateCredPresumido(PaymentContext context)
        {
            if (context.PCredPresIBS > 0)
            {
                _calculateNT.AddIBSCreditoPresumido(context.Item.IBSCBS, context);
            }
        }

        /// <summary>
        /// Returns early without GIBSCBS and keeps an existing GIBSMun, otherwise creates one.
        /// </summary>
        private void CalculateIBSMun(PaymentContext context)
        {
            GrupoIbsCbs gIBSCBS = context.Item.IBSCBS.GIBSCBS;
            if (gIBSCBS == null) return;
            gIBSCBS.GIBSMun = context.Item.IBSCBS.GIBSCBS.GIBSMun ?? new GrupoIbsCbsItem();
            
            // The municipal deferral step runs before vIBSMun is computed.
            _calculateNT.AddIBSMunDiferimento(gIBSCBS, context);

            if (context.PRedutorGov > 0 || context.PRedAliqIBSMun > 0) 
            {
                if (context.PRedutorGov > 0)
                {
                    // A positive government reducer cancels the municipal rate reduction in the
                    // shared context.
                    context.PRedAliqIBSMun = 0;
                }

                // Example: PIBSMun 0.5 and PRedAliqIBSMun 40 give 0.5 × 0.6 = 0.3; with
                // PRedutorGov 20 instead the reduction is zeroed and the rate is 0.5 × 0.8 = 0.4.
                var pibsmunAux = context.PIBSMun * (1 - (context.PRedAliqIBSMun / 100)) * (1 - (context.PRedutorGov / 100));
                // The deferral term uses the unreduced PIBSMun. Example: VBC 1000, effective rate
                // 0.3, PIBSMun 0.5, PDifMun 20 and no returned tax give 3 − 1 = 2.
                gIBSCBS.GIBSMun.vIBSMun = (gIBSCBS.VBC * (pibsmunAux / 100) - gIBSCBS.VBC * (context.PIBSMun / 100 * (context.PDifMun / 100)) - context.VDevTribIBSMun).ToDouble();
                gIBSCBS.GIBSMun.GRed = new GrupoCamposReducaoAliquota
                {
                    pRedAliq = context.PRedAliqIBSMun.ToDouble(4),
                    pAliqEfet = pibsmunAux.ToDouble(4)
                };
            }
            else
            {
                // Example: VBC 1000, PIBSMun 0.5, PDifMun 20 and VDevTribIBSMun 0.5 give 5 − 1 −
                // 0.5 = 3.5.
                gIBSCBS.GIBSMun.vIBSMun = (gIBSCBS.VBC * (context.PIBSMun / 100) - gIBSCBS.VBC * (context.PIBSMun / 100) * (context.PDifMun  / 100) - context.VDevTribIBSMun).ToDouble();
            }
            
            // The regular rate applies only PRedAliqReg (zero when null), not the government
            // reducer.
            if (gIBSCBS.GTribRegular != null)
            {
                gIBSCBS.GTribRegular.pAliqEfetRegIBSMun = (context.PIBSMun * (1 - (context.PRedAliqReg.GetValueOrDefault() / 100))).ToDouble(4);
                gIBSCBS.GTribRegular.vTribRegIBSMun = (gIBSCBS.VBC * (gIBSCBS.GTribRegular.pAliqEfetRegIBSMun / 100)).ToDouble();
            }
        }

        /// <summary>
        /// Same sequence as the municipal part, using the state rate, deferral and returned-tax
        /// fields.
        /// </summary>
        private void CalculateIBSUF(PaymentContext context)
        {
            GrupoIbsCbs gIBSCBS = context.Item.IBSCBS.GIBSCBS;
            if (gIBSCBS == null) return;
            gIBSCBS.GIBSUF = context.Item.IBSCBS.GIBSCBS.GIBSUF ?? new GrupoIbsCbsItem();

            _calculateNT.AddIBSUFDiferimento(gIBSCBS, context);

            if (context.PRedutorGov > 0 || context.PRedAliqIBSUF > 0)
            {
                if (context.PRedutorGov > 0)
                {
                    // A positive government reducer cancels the state rate reduction in the shared
                    // context.
                    context.PRedAliqIBSUF = 0;
                }

                // Example: PIBSUF 0.1, PRedAliqIBSUF 50 and no reducer give 0.1 × 0.5 = 0.05.
                var pibsufAux = context.PIBSUF * (1 - (context.PRedAliqIBSUF / 100)) * (1 - (context.PRedutorGov / 100));
                // Example: VBC 1000, effective rate 0.05, PIBSUF 0.1, PDifUF 10 and no returned
                // tax give 0.5 − 0.1 = 0.4.
                gIBSCBS.GIBSUF.vIBSUF = (gIBSCBS.VBC * (pibsufAux / 100) - gIBSCBS.VBC * (context.PIBSUF / 100 * (context.PDifUF / 100)) - context.VDevTribIBSUF).ToDouble();
                gIBSCBS.GIBSUF.GRed = new GrupoCamposReducaoAliquota
                {
                    pRedAliq = context.PRedAliqIBSUF.ToDouble(4),
                    pAliqEfet = pibsufAux.ToDouble(4)
                };
            }
            else
            {
                // Example: VBC 1000, PIBSUF 0.1, PDifUF 0 and no returned tax give 1.
                gIBSCBS.GIBSUF.vIBSUF = (gIBSCBS.VBC * (context.PIBSUF / 100) - gIBSCBS.VBC * (context.PIBSUF / 100) * (context.PDifUF / 100) - context.VDevTribIBSUF).ToDouble();
            }

            if (gIBSCBS.GTribRegular != null)
            {
                // Only PRedAliqReg (zero when null) reduces the regular state rate.
                gIBSCBS.GTribRegular.pAliqEfetRegIBSUF = (context.PIBSUF * (1 - (context.PRedAliqReg.GetValueOrDefault() / 100))).ToDouble(4);
                gIBSCBS.GTribRegular.vTribRegIBSUF = (gIBSCBS.VBC * (gIBSCBS.GTribRegular.pAliqEfetRegIBSUF / 100)).ToDouble();
            }
        }
    }
}
