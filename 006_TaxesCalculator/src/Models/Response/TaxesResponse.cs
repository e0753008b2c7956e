using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.Collections.Generic;
using TaxesCalculator.Interfaces;

namespace TaxesCalculator.Models.Response
{
    /// <summary>
    /// Totals only ever grow and no member removes an item or resets a sum, so a new instance is
    /// needed to start again from zero.
    /// </summary>
    public class TaxesResponse : ITotalizador
    {
        /// <summary>
        /// Used only by CalculateIBSCBSTot, which calls AddEstornoCredTotal on it with the item and
        /// the shared IBSCBSTot.
        /// </summary>
        private readonly ICalculateNT _calculateNT;
        /// <summary>
        /// Adds the item's GCBSCredPres values into the GCBS group, creating GCBS on first use; a
        /// null value in the item contributes zero.
        /// </summary>
        private void AddGCBSCredPresValuesToTotal(IItemNFCe item)
        {
            if (item.IBSCBS.GIBSCBS.GCBSCredPres != null)
            {
                IBSCBSTot.GCBS = IBSCBSTot.GCBS ?? new GrupoCBSTot();
                IBSCBSTot.GCBS.vCredPres += item.IBSCBS.GIBSCBS.GCBSCredPres.vCredPres ?? 0;
                IBSCBSTot.GCBS.vCredPresCondSus += item.IBSCBS.GIBSCBS.GCBSCredPres.vCredPresCondSus ?? 0;

                IBSCBSTot.GCBS.vCredPres = NumericValueHelper.ToDouble(IBSCBSTot.GCBS.vCredPres);
                IBSCBSTot.GCBS.vCredPresCondSus = NumericValueHelper.ToDouble(IBSCBSTot.GCBS.vCredPresCondSus);
            }
        }

        /// <summary>
        /// Sums the item's CBS amounts into GCBS; GDif and GDevTrib are optional and the
        /// null-conditional chain turns a missing group into a zero contribution. GCBS is created
        /// here or in AddGCBSCredPresValuesToTotal, whichever sees it first, so either method can
        /// run alone.
        /// </summary>
        private void AddGCBSValuesToTotal(IItemNFCe item)
        {
            if (item.IBSCBS.GIBSCBS.GCBS != null)
            {
                IBSCBSTot.GCBS = IBSCBSTot.GCBS ?? new GrupoCBSTot();
                IBSCBSTot.GCBS.vCredPres += 0;
                IBSCBSTot.GCBS.vCredPresCondSus += 0;
                IBSCBSTot.GCBS.vCBS += item.IBSCBS.GIBSCBS.GCBS.vCBS ?? 0;
                IBSCBSTot.GCBS.vDif += item.IBSCBS.GIBSCBS.GCBS.GDif?.vDif ?? 0;
                IBSCBSTot.GCBS.vDevTrib += item.IBSCBS.GIBSCBS.GCBS.GDevTrib?.vDevTrib ?? 0;

                IBSCBSTot.GCBS.vCredPres = NumericValueHelper.ToDouble(IBSCBSTot.GCBS.vCredPres);
                IBSCBSTot.GCBS.vCredPresCondSus = NumericValueHelper.ToDouble(IBSCBSTot.GCBS.vCredPresCondSus);
                IBSCBSTot.GCBS.vCBS = NumericValueHelper.ToDouble(IBSCBSTot.GCBS.vCBS);
                IBSCBSTot.GCBS.vDif = NumericValueHelper.ToDouble(IBSCBSTot.GCBS.vDif);
                IBSCBSTot.GCBS.vDevTrib = NumericValueHelper.ToDouble(IBSCBSTot.GCBS.vDevTrib);
            }
        }

        /// <summary>
        /// Dereferences GMono without a null check, so it relies on CalculateIBSCBSTot calling
        /// InitializeGMonoTot first. Each of the three subgroups is optional and adds on its own;
        /// the normalizing block at the end runs even when none of them is present.
        /// </summary>
        private void AddGIBSCBSMonoValuesToTotal(IItemNFCe item)
        {
            if (item.IBSCBS.GIBSCBSMono.gMonoPadrao != null)
            {
                IBSCBSTot.GMono.vIBSMono += item.IBSCBS.GIBSCBSMono.gMonoPadrao.vIBSMono ?? 0;
                IBSCBSTot.GMono.vCBSMono += item.IBSCBS.GIBSCBSMono.gMonoPadrao.vCBSMono ?? 0;
            }
            if (item.IBSCBS.GIBSCBSMono.gMonoReten != null)
            {
                IBSCBSTot.GMono.vIBSMonoReten += item.IBSCBS.GIBSCBSMono.gMonoReten.vIBSMonoReten ?? 0;
                IBSCBSTot.GMono.vCBSMonoReten += item.IBSCBS.GIBSCBSMono.gMonoReten.vCBSMonoReten ?? 0;
            }
            if (item.IBSCBS.GIBSCBSMono.gMonoRet != null)
            {
                IBSCBSTot.GMono.vIBSMonoRet += item.IBSCBS.GIBSCBSMono.gMonoRet.vIBSMonoRet ?? 0;
                IBSCBSTot.GMono.vCBSMonoRet += item.IBSCBS.GIBSCBSMono.gMonoRet.vCBSMonoRet ?? 0;
            }

            IBSCBSTot.GMono.vIBSMono = NumericValueHelper.ToDouble(IBSCBSTot.GMono.vIBSMono);
            IBSCBSTot.GMono.vCBSMono = NumericValueHelper.ToDouble(IBSCBSTot.GMono.vCBSMono);
            IBSCBSTot.GMono.vIBSMonoReten = NumericValueHelper.ToDouble(IBSCBSTot.GMono.vIBSMonoReten);
            IBSCBSTot.GMono.vCBSMonoReten = NumericValueHelper.ToDouble(IBSCBSTot.GMono.vCBSMonoReten);
            IBSCBSTot.GMono.vIBSMonoRet = NumericValueHelper.ToDouble(IBSCBSTot.GMono.vIBSMonoRet);
            IBSCBSTot.GMono.vCBSMonoRet = NumericValueHelper.ToDouble(IBSCBSTot.GMono.vCBSMonoRet);
        }

        /// <summary>
        /// Only reached when GIBSCBS is present; the sum builds on the zero that
        /// InitializeIBSCBSTot gives vBCIBSCBS when it creates the total.
        /// </summary>
        private void AddGIBSCBSValuesToTotal(IItemNFCe item)
        {
            IBSCBSTot.vBCIBSCBS += item.IBSCBS.GIBSCBS.VBC;
            IBSCBSTot.vBCIBSCBS = NumericValueHelper.ToDouble(IBSCBSTot.vBCIBSCBS);
        }

        /// <summary>
        /// Adds the item's GIBSCredPres values into GIBS, creating GIBS on first use so the UF, Mun
        /// and credit methods can arrive in any combination.
        /// </summary>
        private void AddGIBSCredPresValuesToTotal(IItemNFCe item)
        {
            if (item.IBSCBS.GIBSCBS.GIBSCredPres != null)
            {
                IBSCBSTot.GIBS = IBSCBSTot.GIBS ?? new GrupoIBSTot();
                IBSCBSTot.GIBS.vCredPres += item.IBSCBS.GIBSCBS.GIBSCredPres.vCredPres ?? 0;
                IBSCBSTot.GIBS.vCredPresCondSus += item.IBSCBS.GIBSCBS.GIBSCredPres.vCredPresCondSus ?? 0;

                IBSCBSTot.GIBS.vCredPres = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.vCredPres);
                IBSCBSTot.GIBS.vCredPresCondSus = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.vCredPresCondSus);
            }
        }

        /// <summary>
        /// Keeps the municipal share both in its own GIBSMun subtotal and in the shared GIBS.vIBS,
        /// which AddGIBSUFValuesToTotal also feeds.
        /// </summary>
        private void AddGIBSMunValuesToTotal(IItemNFCe item)
        {
            if (item.IBSCBS.GIBSCBS.GIBSMun != null)
            {
                IBSCBSTot.GIBS = IBSCBSTot.GIBS ?? new GrupoIBSTot();
                IBSCBSTot.GIBS.GIBSMun = IBSCBSTot.GIBS.GIBSMun ?? new GrupoIBSMunTot();
                IBSCBSTot.GIBS.vCredPres += 0;
                IBSCBSTot.GIBS.vCredPresCondSus += 0;
                IBSCBSTot.GIBS.GIBSMun.vIBSMun += item.IBSCBS.GIBSCBS.GIBSMun.vIBSMun ?? 0;
                // GIBS.vIBS is the combined IBS: an item with vIBSUF 2.50 and vIBSMun 0.50 adds
                // 3.00 here and in the UF method together, while the subtotals get 2.50 and 0.50.
                IBSCBSTot.GIBS.vIBS += item.IBSCBS.GIBSCBS.GIBSMun.vIBSMun ?? 0;
                IBSCBSTot.GIBS.GIBSMun.vDif += item.IBSCBS.GIBSCBS.GIBSMun.GDif?.vDif ?? 0;
                IBSCBSTot.GIBS.GIBSMun.vDevTrib += item.IBSCBS.GIBSCBS.GIBSMun.GDevTrib?.vDevTrib ?? 0;

                IBSCBSTot.GIBS.vCredPres = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.vCredPres);
                IBSCBSTot.GIBS.vCredPresCondSus = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.vCredPresCondSus);
                IBSCBSTot.GIBS.GIBSMun.vIBSMun = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.GIBSMun.vIBSMun);
                IBSCBSTot.GIBS.vIBS = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.vIBS);
                IBSCBSTot.GIBS.GIBSMun.vDif = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.GIBSMun.vDif);
                IBSCBSTot.GIBS.GIBSMun.vDevTrib = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.GIBSMun.vDevTrib);
            }
        }

        /// <summary>
        /// Mirror of AddGIBSMunValuesToTotal for the state share: fills GIBSUF and adds the same
        /// amount to GIBS.vIBS.
        /// </summary>
        private void AddGIBSUFValuesToTotal(IItemNFCe item)
        {
            if (item.IBSCBS.GIBSCBS.GIBSUF != null)
            {
                IBSCBSTot.GIBS = IBSCBSTot.GIBS ?? new GrupoIBSTot();
                IBSCBSTot.GIBS.GIBSUF = IBSCBSTot.GIBS.GIBSUF ?? new GrupoIBSUFTot();
                IBSCBSTot.GIBS.vCredPres += 0;
                IBSCBSTot.GIBS.vCredPresCondSus += 0;
                IBSCBSTot.GIBS.GIBSUF.vIBSUF += item.IBSCBS.GIBSCBS.GIBSUF.vIBSUF ?? 0;
                IBSCBSTot.GIBS.vIBS += item.IBSCBS.GIBSCBS.GIBSUF.vIBSUF ?? 0;
                IBSCBSTot.GIBS.GIBSUF.vDif += item.IBSCBS.GIBSCBS.GIBSUF.GDif?.vDif ?? 0;
                IBSCBSTot.GIBS.GIBSUF.vDevTrib += item.IBSCBS.GIBSCBS.GIBSUF.GDevTrib?.vDevTrib ?? 0;

                IBSCBSTot.GIBS.vCredPres = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.vCredPres);
                IBSCBSTot.GIBS.vCredPresCondSus = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.vCredPresCondSus);
                IBSCBSTot.GIBS.GIBSUF.vIBSUF = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.GIBSUF.vIBSUF);
                IBSCBSTot.GIBS.vIBS = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.vIBS);
                IBSCBSTot.GIBS.GIBSUF.vDif = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.GIBSUF.vDif);
                IBSCBSTot.GIBS.GIBSUF.vDevTrib = NumericValueHelper.ToDouble(IBSCBSTot.GIBS.GIBSUF.vDevTrib);
            }
        }

        /// <summary>
        /// InitializeIBSCBSTot must run before any Add method because each of them dereferences
        /// IBSCBSTot directly.
        /// </summary>
        private void CalculateIBSCBSTot(IItemNFCe item)
        {
            // An item without an IBSCBS group leaves IBSCBSTot untouched and never reaches
            // _calculateNT.
            if (item.IBSCBS is null)
            {
                return;
            }

            InitializeIBSCBSTot();

            // The six GIBSCBS steps are independent; each one checks its own subgroup and creates
            // its target group on demand.
            if (item.IBSCBS.GIBSCBS != null)
            {
                AddGIBSCBSValuesToTotal(item);
                AddGIBSUFValuesToTotal(item);
                AddGIBSMunValuesToTotal(item);
                AddGIBSCredPresValuesToTotal(item);
                AddGCBSValuesToTotal(item);
                AddGCBSCredPresValuesToTotal(item);
            }

            if (item.IBSCBS.GIBSCBSMono != null)
            {
                // Creates GMono only when some item carries monophase data, so GMono stays null
                // otherwise.
                InitializeGMonoTot();
                AddGIBSCBSMonoValuesToTotal(item);
            }

            // Reached for every item with an IBSCBS group, so the instance must be constructed
            // with a non-null calculateNT whenever such items are added.
            _calculateNT.AddEstornoCredTotal(item, IBSCBSTot);
        }

        /// <summary>
        /// ISTot is created on the first item that has an IS group; a null vIS inside it adds zero.
        /// </summary>
        private void CalculateISTot(IItemNFCe item)
        {
            if (item.IS is not null)
            {
                ISTot = ISTot ?? new ISTot();
                ISTot.vIS += item.IS.vIS ?? 0;
                ISTot.vIS = NumericValueHelper.ToDouble(ISTot.vIS);
            }
        }

        /// <summary>
        /// Unlike CalculateTotal, this part only counts items that enter the invoice total.
        /// </summary>
        private void CalculateNFTot(IItemNFCe item)
        {
            // The desonerated ICMS is taken off only when indDeduzDeson equals 1; any other value
            // or null deducts nothing.
            var indDeduzDeson = item.indDeduzDeson is not null && item.indDeduzDeson.Equals((byte)1)
                ? item.vICMSDeson ?? 0
                : 0;
            // A null IndTot counts as 1. Any other value keeps the item out of vProd, vDesc, vNF
            // and vTotTrib, although CalculateTotal has already added its taxes.
            if ((item.IndTot ?? 1) == 1)
            {
                vProd += item.vProd ?? 0;
                vDesc += item.vDesc ?? 0;
                // Example: vProd 100, vDesc 10, deducted vICMSDeson 5, vFrete 3 and every other
                // term null gives 100 - 10 - 5 + 3 = 88 added to vNF.
                vNF += ((item.vProd ?? 0) - (item.vDesc ?? 0) - indDeduzDeson + (item.vICMSST ?? 0) + (item.vFCPST ?? 0) + (item.vFrete ?? 0) + (item.vSeg ?? 0) + (item.vOutro ?? 0) + (item.vIPI ?? 0));
                vTotTrib += item.vTotTrib;
                vProd = NumericValueHelper.ToDouble(vProd);
                vDesc = NumericValueHelper.ToDouble(vDesc);
                vNF = NumericValueHelper.ToDouble(vNF);
                vTotTrib = NumericValueHelper.ToDouble(vTotTrib);
            }
        }

        /// <summary>
        /// Folds the flat sums first and then runs the IS, IBS/CBS and invoice-total steps. Every
        /// field is summed for every item, whatever its IndTot.
        /// </summary>
        private void CalculateTotal(IItemNFCe item)
        {
            vBC += item.vBC ?? 0;
            vICMS += item.vICMS ?? 0;
            vBCST += item.vBCST ?? 0;
            vST += item.vICMSST ?? 0;
            vICMSDeson += item.vICMSDeson ?? 0;
            vICMSUFDest += item.vICMSUFDest;
            vICMSMono += item.vICMSMono ?? 0;
            vICMSMonoReten += item.vICMSMonoReten ?? 0;
            vICMSMonoRet += item.vICMSMonoRet ?? 0;
            vFCP += item.vFCP ?? 0;
            vFCPST += item.vFCPST ?? 0;
            vFCPUFDest += item.vFCPUFDest ?? 0;
            vFCPSTRet += item.vFCPSTRet ?? 0;
            qBCMono += item.qBCMono ?? 0;
            qBCMonoRet += item.qBCMonoRet ?? 0;
            qBCMonoReten += item.qBCMonoReten ?? 0;
            vBC_PIS += item.vBC_PIS ?? 0;
            vPIS += item.vPIS ?? 0;
            vIPI += item.vIPI ?? 0;
            vCOFINS += item.vCOFINS ?? 0;
            vBC_COF += item.vBC_COF ?? 0;
            vOutro += item.vOutro ?? 0;
            // VNFTot stays null until an item with vItem arrives; GetValueOrDefault starts the sum
            // at 0 for that first item.
            if (item.vItem != null) VNFTot = NumericValueHelper.ToDouble(VNFTot.GetValueOrDefault() + item.vItem.Value);

            vBC = NumericValueHelper.ToDouble(vBC);
            vICMS = NumericValueHelper.ToDouble(vICMS);
            vBCST = NumericValueHelper.ToDouble(vBCST);
            vST = NumericValueHelper.ToDouble(vST);
            vICMSDeson = NumericValueHelper.ToDouble(vICMSDeson);
            vICMSUFDest = NumericValueHelper.ToDouble(vICMSUFDest);
            vICMSMono = NumericValueHelper.ToDouble(vICMSMono);
            vICMSMonoReten = NumericValueHelper.ToDouble(vICMSMonoReten);
            vICMSMonoRet = NumericValueHelper.ToDouble(vICMSMonoRet);
            vFCP = NumericValueHelper.ToDouble(vFCP);
            vFCPST = NumericValueHelper.ToDouble(vFCPST);
            vFCPUFDest = NumericValueHelper.ToDouble(vFCPUFDest);
            vFCPSTRet = NumericValueHelper.ToDouble(vFCPSTRet);
            qBCMono = NumericValueHelper.ToDouble(qBCMono);
            qBCMonoRet = NumericValueHelper.ToDouble(qBCMonoRet);
            qBCMonoReten = NumericValueHelper.ToDouble(qBCMonoReten);
            vBC_PIS = NumericValueHelper.ToDouble(vBC_PIS);
            vPIS = NumericValueHelper.ToDouble(vPIS);
            vIPI = NumericValueHelper.ToDouble(vIPI);
            vCOFINS = NumericValueHelper.ToDouble(vCOFINS);
            vBC_COF = NumericValueHelper.ToDouble(vBC_COF);
            vOutro = NumericValueHelper.ToDouble(vOutro);

            IncreaseVFrete(item.vFrete);
            IncreaseVSeg(item.vSeg);

            CalculateISTot(item);
            CalculateIBSCBSTot(item);
            CalculateNFTot(item);
        }

        /// <summary>
        /// A null item value leaves the total as it is. Because the constructor sets vFrete to 0,
        /// the addition branch is the one normally taken.
        /// </summary>
        private void IncreaseVFrete(double? itemVFrete)
        {
            if (itemVFrete.HasValue)
            {
                vFrete = vFrete.HasValue
                    ? vFrete.Value + itemVFrete.Value
                    : itemVFrete.Value;
            }
        }

        /// <summary>
        /// Same rule as IncreaseVFrete: only a present item value changes vSeg.
        /// </summary>
        private void IncreaseVSeg(double? itemVSeg)
        {
            if (itemVSeg.HasValue)
            {
                vSeg = vSeg.HasValue
                    ? vSeg.Value + itemVSeg.Value
                    : itemVSeg.Value;
            }
        }

        /// <summary>
        /// An existing GMono is kept so monophase sums carry across items; only a newly created one
        /// gets its retention fields set.
        /// </summary>
        private void InitializeGMonoTot()
        {
            IBSCBSTot = IBSCBSTot ?? new IBSCBSTot();
            if (IBSCBSTot.GMono is null)
            {
                IBSCBSTot.GMono = new GrupoMonoTot();
                IBSCBSTot.GMono.vIBSMonoReten = NumericValueHelper.ToDouble(0);
                IBSCBSTot.GMono.vCBSMonoReten = NumericValueHelper.ToDouble(0);
                IBSCBSTot.GMono.vIBSMonoRet = NumericValueHelper.ToDouble(0);
                IBSCBSTot.GMono.vCBSMonoRet = NumericValueHelper.ToDouble(0);
            }
        }

        /// <summary>
        /// Created once with vBCIBSCBS at zero; later calls keep the accumulated total.
        /// </summary>
        private void InitializeIBSCBSTot()
        {
            if (IBSCBSTot is null)
            {
                IBSCBSTot = new IBSCBSTot
                {
                    vBCIBSCBS = NumericValueHelper.ToDouble(0)
                };
            }
        }

        /// <summary>
        /// Single public entry point: the item is stored and its values are added at once, so the
        /// totals always reflect every item in ItemNFCeList.
        /// </summary>
        public void AddTaxItem(IItemNFCe item)
        {
            ItemNFCeList.Add(item);
            CalculateTotal(item);
        }

        /// <summary>
        /// Null until an item with an IBSCBS group is added.
        /// </summary>
        public IBSCBSTot IBSCBSTot { get; private set; }
        /// <summary>
        /// Null until an item with an IS group is added.
        /// </summary>
        public ISTot ISTot { get; private set; }
        /// <summary>
        /// Holds every item passed to AddTaxItem in call order, including items that IndTot keeps
        /// out of vNF.
        /// </summary>
        public ICollection<IItemNFCe> ItemNFCeList { get; private set; }

        public double? qBCMono { get; private set; }
        public double? qBCMonoRet { get; private set; }
        public double? qBCMonoReten { get; private set; }

        /// <summary>
        /// calculateNT may be left null only if no added item carries an IBSCBS group.
        /// </summary>
        public TaxesResponse(ICalculateNT calculateNT = null)
        {
            _calculateNT = calculateNT;
            ItemNFCeList = new List<IItemNFCe>();

            // Starts every running total at zero, including the nullable freight, insurance and
            // monophase fields, so the first addition does not meet a null.
            vBC = 0;
            vBC_COF = 0;
            vBC_PIS = 0;
            vBCST = 0;
            vCOFINS = 0;
            vDesc = 0;
            vFrete = 0;
            vICMS = 0;
            vIPI = 0;
            vNF = 0;
            vOutro = 0;
            vPIS = 0;
            vProd = 0;
            vSeg = 0;
            vTotTrib = 0;
            vICMSDeson = 0;

            vFCPUFDest = 0;
            vICMSUFDest = 0;

            vFCP = 0;
            vST = 0;
            vFCPST = 0;
            vFCPSTRet = 0;

            qBCMono = 0;
            vICMSMono = 0;
            qBCMonoReten = 0;
            vICMSMonoReten = 0;
            qBCMonoRet = 0;
            vICMSMonoRet = 0;
        }

        public double vBC { get; private set; }
        public double vBC_COF { get; private set; }
        public double vBC_PIS { get; private set; }
        public double vBCST { get; private set; }
        public double vCOFINS { get; private set; }
        public double vDesc { get; private set; }
        public double vFCP { get; private set; }
        public double vFCPST { get; private set; }
        public double vFCPSTRet { get; private set; }
        public double vFCPUFDest { get; private set; }
        /// <summary>
        /// Nullable, but the constructor sets it to 0, so it reads 0 rather than null when no item
        /// has freight.
        /// </summary>
        public double? vFrete { get; private set; }
        public double vICMS { get; private set; }
        public double vICMSDeson { get; private set; }
        public double? vICMSMono { get; private set; }
        public double? vICMSMonoRet { get; private set; }
        public double? vICMSMonoReten { get; private set; }
        public double vICMSUFDest { get; private set; }
        public double vIPI { get; private set; }
        public double vItem { get; }
        public double vNF { get; private set; }
        /// <summary>
        /// Sums vItem over all items regardless of IndTot, while vNF is rebuilt from components
        /// only for items with IndTot 1.
        /// </summary>
        public double? VNFTot { get; private set; }
        public double vOutro { get; private set; }
        public double vPIS { get; private set; }
        public double vProd { get; private set; }
        public double? vSeg { get; private set; }
        public double vST { get; private set; }
        public double vTotTrib { get; private set; }
    }
}
