/*
 * Computes the item's CBS amounts from a payment context and writes them into its IBSCBS block.
 * CalculateTaxValue runs three steps in a fixed order. First it prepares the structure and stores
 * the base in VBC. Next it computes the regular CBS value with its reductions, deferral,
 * government-purchase and regular-taxation subgroups. Last it computes the single-phase
 * (monofasia) amounts. Later steps read VBC and the groups created earlier, so the order matters.
 * Deferral and presumed credit are handed to the injected ICalculateNT, and GetTaxValue reports
 * only vCBS, not the single-phase total.
 */
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using NCalc;
using System;
using System.Collections.Generic;
using TaxesCalculator.Core.Context;
using TaxesCalculator.InfraStructure.Interfaces;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Strategy
{
    public class TaxCbsStrategy : TaxStrategy
    {
        private readonly ICalculateNT _calculateNT;

        public override void CalculateTaxValue(PaymentContext context)
        {
            InitializeStructure(context);
            CalculateCBS(context);
            CalculateCBSMonofasia(context);
        }
        
        /// <summary>
        /// Returns zero when the IBSCBS block or its GIBSCBS group is missing, and also when GCBS
        /// is null, through the null-coalescing fallback.
        /// </summary>
        public override double GetTaxValue(PaymentContext context) =>
        context.Item.IBSCBS?.GIBSCBS == null 
            ? 0.ToDouble() 
            : context.Item.IBSCBS.GIBSCBS.GCBS?.vCBS.GetValueOrDefault().ToDouble() ?? 0.ToDouble();

        public TaxCbsStrategy(ICalculateNT calculateNT)
        {
            _calculateNT = calculateNT ?? throw new ArgumentNullException(nameof(calculateNT));
        }        
        /// <summary>
        /// Each subgroup is filled only if it already exists and its rate is positive. Example:
        /// QBCMono 100, AdRemCBS 0.5 and PDifCBSMono 20 give vCBSMono 50 and vCBSMonoDif 10, so
        /// with no retention group vTotCBSMonoItem is 40.
        /// </summary>
        private static void CalculateCBSMonofasia(PaymentContext context)
        {
            GrupoIBSCBSMono gIBSCBSMono = context.Item.IBSCBS.GIBSCBSMono;
            var total = 0.ToDouble();
            if (gIBSCBSMono == null) return;

            if (gIBSCBSMono.gMonoPadrao != null 
                && context.AdRemCBS > 0)
            {
                gIBSCBSMono.gMonoPadrao.vCBSMono = (context.QBCMono * context.AdRemCBS).ToDouble();
                total += gIBSCBSMono.gMonoPadrao.vCBSMono.GetValueOrDefault();
            }

            if (gIBSCBSMono.gMonoReten != null 
                && context.AdRemCBSReten > 0)
            {
                gIBSCBSMono.gMonoReten.vCBSMonoReten = (context.QBCMonoReten * context.AdRemCBSReten).ToDouble();
                total += gIBSCBSMono.gMonoReten.vCBSMonoReten.GetValueOrDefault();
            }

            if (gIBSCBSMono.gMonoDif != null
                && context.PDifCBSMono > 0)
            {
                // The deferred amount is derived from QBCMono and AdRemCBS even when gMonoPadrao
                // is absent, and it is subtracted from the total.
                gIBSCBSMono.gMonoDif.vCBSMonoDif = (context.QBCMono * context.AdRemCBS * (context.PDifCBSMono / 100)).ToDouble();
                total -= gIBSCBSMono.gMonoDif.vCBSMonoDif.GetValueOrDefault();
            }

            gIBSCBSMono.vTotCBSMonoItem = total.ToDouble();
        }

        /// <summary>
        /// The IBSCBS block is created when null, but GIBSCBS is not, so VBC is stored only when
        /// that group already exists; the later steps return early without it.
        /// </summary>
        private static void InitializeStructure(PaymentContext context)
        {
            context.Item.IBSCBS ??= new ImpostoIbsCbsFormula();
            if(context.Item.IBSCBS.GIBSCBS != null)
                context.Item.IBSCBS.GIBSCBS.VBC = context.Expression.BcValue.GetValueOrDefault().ToDouble();
        }

        /// <summary>
        /// Nothing is computed without GIBSCBS; an existing GCBS is kept, otherwise one is created
        /// before its fields are written.
        /// </summary>
        private void CalculateCBS(PaymentContext context)
        {
            GrupoIbsCbs gIBSCBS = context.Item.IBSCBS.GIBSCBS;
            if (gIBSCBS == null) return;
            gIBSCBS.GCBS = context.Item.IBSCBS.GIBSCBS.GCBS ?? new GrupoIbsCbsItem();

            // The deferral step runs before vCBS is calculated from the context rates.
            _calculateNT.AddCBSDiferimento(gIBSCBS, context);
            if (context.PRedutorGov > 0 || context.PRedAliqCBS > 0)
            {
                if (context.PRedutorGov > 0)
                {
                    // A positive government reducer cancels the rate reduction, and because this
                    // writes back to the context, PRedAliqCBS stays zero for anything that later
                    // reads the same context.
                    context.PRedAliqCBS = 0;
                }

                // Example: PCBS 0.9 and PRedAliqCBS 60 give 0.9 × 0.4 × 1 = 0.36; with PRedutorGov
                // 10 instead, PRedAliqCBS is zeroed and the rate becomes 0.9 × 1 × 0.9 = 0.81.
                var pcbsAux = context.PCBS * (1 - (context.PRedAliqCBS / 100)) * (1 - (context.PRedutorGov / 100));
                gIBSCBS.GCBS.GRed = new GrupoCamposReducaoAliquota
                {
                    pRedAliq = context.PRedAliqCBS.ToDouble(4),
                    pAliqEfet = pcbsAux.ToDouble(4)
                };
                // The deferred part uses the unreduced PCBS, not the effective rate. Example: VBC
                // 1000, effective rate 0.36, PCBS 0.9, PDifCBS 10 and no returned tax give 3.6 −
                // 0.9 = 2.7.
                gIBSCBS.GCBS.vCBS = (gIBSCBS.VBC * (pcbsAux / 100) - gIBSCBS.VBC * (context.PCBS / 100 * (context.PDifCBS / 100)) - context.VDevTribCBS).ToDouble();
            }
            else
            {
                // Without reductions: VBC 1000, PCBS 0.9, PDifCBS 10 and VDevTribCBS 1 give 9 −
                // 0.9 − 1 = 7.1.
                gIBSCBS.GCBS.vCBS = (gIBSCBS.VBC * (context.PCBS / 100) -  gIBSCBS.VBC * (context.PCBS / 100) * (context.PDifCBS / 100) - context.VDevTribCBS).ToDouble();
            }

            if (context.PCredPresCBS > 0)
            {
                _calculateNT.AddCBSCreditoPresumido(context.Item.IBSCBS, context);
            }

            // The government-purchase amount applies the full PCBS to VBC, with no reduction,
            // deferral or returned tax.
            if (context.GCompraGov != null)
            {
                gIBSCBS.gTribCompraGov = gIBSCBS.gTribCompraGov ?? new GrupoTributacaoCompraGov();
                gIBSCBS.gTribCompraGov.vTribCBS = (gIBSCBS.VBC * (context.PCBS / 100)).ToDouble();
                gIBSCBS.gTribCompraGov.pAliqCBS = context.PCBS.ToDouble(4);
            }

            // The regular-taxation rate applies only PRedAliqReg (zero when null), not the
            // government reducer.
            if (gIBSCBS.GTribRegular != null)
            {
                gIBSCBS.GTribRegular.pAliqEfetRegCBS = (context.PCBS * (1 - (context.PRedAliqReg.GetValueOrDefault() / 100))).ToDouble(4);
                gIBSCBS.GTribRegular.vTribRegCBS = (gIBSCBS.VBC * (gIBSCBS.GTribRegular.pAliqEfetRegCBS / 100)).ToDouble();
            }
        }
    }
}
