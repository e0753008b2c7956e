/*
 * Turns one IItemNFCe item, plus the invoice's GCompraGov group, into plain numeric properties for
 * tax strategies to read. CreateContext is the only entry point. It stores the ICalculateNT,
 * copies the item's rates, quantities and values with nulls read as 0, then fills the Mono,
 * IBS/CBS and CredPres fields through private helpers, and last lets the ICalculateNT normalize
 * the item. The helpers replace missing groups with default instances so their reads never hit
 * null. Private setters are written only by CreateContext, while public setters can also be
 * changed afterwards.
 */
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.SolucaoFiscal.Taxes;
using NCalc;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;
using TaxesCalculator.Models.Enums;

namespace TaxesCalculator.Core.Context
{
    public class PaymentContext
    {
        /// <summary>
        /// Null on a new instance until CreateContext assigns it.
        /// </summary>
        ICalculateNT _calculateNT;

        /// <summary>
        /// Filled by CreateMonofasiaGoupContext each time CreateContext runs, from a default group
        /// when the item has none.
        /// </summary>
        public double AdRemCBS { get; set; }
        public double AdRemCBSReten { get; set; }
        public double AdRemIBS { get; set; }
        public double AdRemIBSReten { get; set; }
        /// <summary>
        /// Only CreateContext writes these, copying the item's nullable values with null read as 0.
        /// </summary>
        public double AliqCofins { get; private set; }
        public double AliqCofinsSt { get; private set; }
        public double AliqIcmsSt { get; private set; }
        public double AliqIpi { get; private set; }
        public double AliqPis { get; private set; }
        public double AliqPisSt { get; private set; }
       
        /// <summary>
        /// The item must be non-null, since its fields are read directly before any check. The
        /// order matters: the ICalculateNT is stored before the helpers that call it.
        /// </summary>
        public void CreateContext(IDadosNFCeCalculator dadosNFCeCalculator, IItemNFCe item, ICalculateNT calculateNT)
        {
            // Assigned first because CreateCredPresContext and the final NormalizeProperties call
            // both go through it.
            _calculateNT = calculateNT;
            Item = item;


            // A CST that is null or exactly "" becomes "99", while whitespace or other text is
            // kept as given. TaxStrategyFactory picks the ICMS, PIS and COFINS strategies from
            // these CstTaxGroup values.
            CstTaxGroup = new CstTaxGroup()
            {
                CstPis = item.CST_PIS == null || item.CST_PIS.Equals("") ? "99" : item.CST_PIS,
                CstCofins = item.CST_COF == null || item.CST_COF.Equals("") ? "99" : item.CST_COF,
                CstIcms = item.CST_CSOSN == null || item.CST_CSOSN.Equals("") ? "99" : item.CST_CSOSN,
            };

            // GetValueOrDefault turns a missing value into 0, so these properties hold a number
            // afterwards, even nullable ones such as VDesc or VFrete.
            AliqCofinsSt = item.pCOFINSST.GetValueOrDefault();
            QBCProdCofinsSt = item.qBCProdCOFINSST.GetValueOrDefault();
            VAliqProdCofinsSt = item.vAliqProdCOFINSST.GetValueOrDefault();
            AliqPisSt = item.pPISST.GetValueOrDefault();
            VAliqProdPisSt = item.vAliqProdPISST.GetValueOrDefault();
            QBCProdPisSt = item.qBCProdPISST.GetValueOrDefault();
            AliqIpi = item.pIPI.GetValueOrDefault();
            QUnid = item.qUnid.GetValueOrDefault();
            AliqCofins = item.pCOFINS.GetValueOrDefault();
            AliqPis = item.pPIS.GetValueOrDefault();
            PICMS = item.pICMS.GetValueOrDefault();
            AliqIcmsSt = item.pICMSST.GetValueOrDefault();
            PICMSEfet = item.pICMSEfet.GetValueOrDefault();
            ReducaoBcIcms = item.pRedBC.GetValueOrDefault();
            ReducaoBcIcmsSt = item.pRedBCST.GetValueOrDefault();
            VICMSMono = item.vICMSMono.GetValueOrDefault();
            PBCOp = item.pBCOp.GetValueOrDefault();
            // Unlike its neighbours, UFST is copied as is, and so are VBCUFDest, PICMSInter and
            // PICMSInterPart, so they stay null when the item has no value.
            UFST = item.UFST;
            VBCSTDest = item.vBCSTDest.GetValueOrDefault();
            VICMSSTDest = item.vICMSSTDest.GetValueOrDefault();
            VBCUFDest = item.vBCUFDest;
            VICMSUFDest = item.vICMSUFDest;
            PICMSUFDest = item.pICMSUFDest;
            PICMSInter = item.pICMSInter;
            PICMSInterPart = item.pICMSInterPart;
            VBCFCPUFDest = item.vBCFCPUFDest.GetValueOrDefault();
            VFCPUFDest = item.vFCPUFDest.GetValueOrDefault();
            PFCPUFDest = item.pFCPUFDest.GetValueOrDefault();

            PCredSN = item.pCredSN.GetValueOrDefault();
            PDifer = item.pDif.GetValueOrDefault();
            PRedBCEfet = item.pRedBCEfet.GetValueOrDefault();
            FCP = item.pFCP.GetValueOrDefault();
            FCPSt = item.pFCPST.GetValueOrDefault();
            PMVAST = item.pMVAST.GetValueOrDefault();

            QBCProdCofins = item.qBCProd_COF.GetValueOrDefault();
            VAliqProdCofins = item.vAliqProd_COF.GetValueOrDefault();

            QBCProdPis = item.qBCProd_PIS.GetValueOrDefault();
            VAliqProdPis = item.vAliqProd_PIS.GetValueOrDefault();

            // Falls back to qCom when qTrib is null, and to 0 when both are null; for example,
            // qTrib null and qCom 3 gives 3.
            QTrib = item.qTrib ?? item.qCom.GetValueOrDefault();
            
            VUnid = item.vUnid.GetValueOrDefault();
            VPauta = item.vPauta.GetValueOrDefault();
            VPautaST = item.vPautaST.GetValueOrDefault();
            VFrete = item.vFrete.GetValueOrDefault();
            VSeg = item.vSeg.GetValueOrDefault();
            VDesc = item.vDesc.GetValueOrDefault();
            VOutro = item.vOutro.GetValueOrDefault();
            VProd = item.vProd.GetValueOrDefault();
            VPrecoTabMax = item.vPrecoTabMax.GetValueOrDefault();

            // vUnCom is used when vUnTrib is null.
            VUnTrib = (item.vUnTrib ?? item.vUnCom).ToDouble(2);

            // These three are fixed at 0 here and are not read from the item.
            VDespAdu = 0.ToDouble(2);
            VIOF = 0.ToDouble(2);
            VII = 0.ToDouble(2);
            

            // GCompraGov comes from the invoice data, not the item; without that group PRedutorGov
            // is 0.
            GCompraGov = dadosNFCeCalculator.GCompraGov;
            PRedutorGov = GCompraGov?.PRedutor ?? 0;
            // item.IS is cast directly, so it must be an ImpostoSeletivo or null. Null leaves
            // UTribIS null and PIS and PISEspec at 0, and any other type throws
            // InvalidCastException.
            UTribIS = ((ImpostoSeletivo)item.IS)?.uTrib;
            PIS = ((ImpostoSeletivo)item.IS)?.pIS ?? 0;
            PISEspec = ((ImpostoSeletivo)item.IS)?.pISEspec ?? 0;


            // Runs on every call, so the Mono fields are always overwritten, from default groups
            // when the item has no GIBSCBSMono.
            CreateMonofasiaGoupContext(((ImpostoIbsCbs)item.IBSCBS)?.GIBSCBSMono);

            // The IBS/CBS group fields are filled only when the item has neither GIBSCBSMono nor
            // gTransfCred. When skipped they are not reset, so they stay 0 on a new instance but
            // keep earlier values if this instance is reused.
            if (((ImpostoIbsCbs)item.IBSCBS)?.GIBSCBSMono is null)
            {
                if (((ImpostoIbsCbs)item.IBSCBS)?.gTransfCred is null)
                {
                    CreateIBSCBDGroupContext(((ImpostoIbsCbs)item.IBSCBS)?.GIBSCBS);
                }
            }


            // Runs whichever branch ran above, so PCredPresIBS and PCredPresCBS always come from
            // ICalculateNT.GetCreditoPresumido.
            CreateCredPresContext(item);

            // The numbers above are already copied, so any change NormalizeProperties makes to the
            // item shows through Item but not in those properties.
            _calculateNT.NormalizeProperties(item);
        }

        /// <summary>
        /// GIBSCredPres and GCBSCredPres of the returned group are dereferenced unchecked, so the
        /// ICalculateNT must return both set.
        /// </summary>
        private void CreateCredPresContext(IItemNFCe item)
        {
            if (item is null)
                return;

            var creditoPresumido = _calculateNT.GetCreditoPresumido(item);

            PCredPresIBS = creditoPresumido.GIBSCredPres.pCredPres;
            PCredPresCBS = creditoPresumido.GCBSCredPres.pCredPres;

        }

        /// <summary>
        /// Builds a working copy in which every subgroup is non-null, then reads the rate, GDif,
        /// GRed and GDevTrib values of GIBSUF, GIBSMun and GCBS, plus GTribRegular, from it.
        /// </summary>
        private void CreateIBSCBDGroupContext(GrupoIbsCbs contextGrupoIbsCbs)
        {
            var config = new GrupoIbsCbs()
            {
                GIBSUF = InitializeGrupoIbsCbsItem(contextGrupoIbsCbs?.GIBSUF),
                GIBSMun = InitializeGrupoIbsCbsItem(contextGrupoIbsCbs?.GIBSMun),
                GCBS = InitializeGrupoIbsCbsItem(contextGrupoIbsCbs?.GCBS),
                GIBSCredPres = contextGrupoIbsCbs?.GIBSCredPres ?? new GrupoCredPres(),
                GCBSCredPres = contextGrupoIbsCbs?.GCBSCredPres ?? new GrupoCredPres(),
                GTribRegular = contextGrupoIbsCbs?.GTribRegular ?? new GrupoTribRegular(),
                gTribCompraGov = contextGrupoIbsCbs?.gTribCompraGov ?? new GrupoTributacaoCompraGov(),
            };

            // Only PIBSUF is taken from GIBSUF, PIBSMun from GIBSMun and PCBS from GCBS, though
            // InitializeGrupoIbsCbsItem fills all three rates in each.
            PIBSUF = config.GIBSUF.PIBSUF.GetValueOrDefault();
            PDifUF = config.GIBSUF.GDif.pDif;
            PRedAliqIBSUF = config.GIBSUF.GRed.pRedAliq;
            VDevTribIBSUF = config.GIBSUF.GDevTrib.vDevTrib;

            PIBSMun = config.GIBSMun.PIBSMun.GetValueOrDefault();
            PDifMun = config.GIBSMun.GDif.pDif;
            PRedAliqIBSMun =  config.GIBSMun.GRed.pRedAliq;
            VDevTribIBSMun = config.GIBSMun.GDevTrib.vDevTrib;

            // GTribRegular values are copied as is. Only pRedAliqReg goes through
            // GetValueOrDefault, so the nullable PRedAliqReg ends up 0 rather than null.
            PAliqEfetRegIBSUF =  config.GTribRegular.pAliqEfetRegIBSUF;
            PAliqEfetRegIBSMun =  config.GTribRegular.pAliqEfetRegIBSMun;
            PAliqEfetRegCBS =  config.GTribRegular.pAliqEfetRegCBS;
            PRedAliqReg =  config.GTribRegular.pRedAliqReg.GetValueOrDefault();

            PAliqEfetIBSUF =  config.GIBSUF.GRed.pAliqEfet;
            PAliqEfetIBSMun =  config.GIBSMun.GRed.pAliqEfet;
            PAliqEfetCBS =   config.GCBS.GRed.pAliqEfet;

            PCBS = config.GCBS.PCBS.GetValueOrDefault();
            PDifCBS = config.GCBS.GDif.pDif;
            PRedAliqCBS = config.GCBS.GRed.pRedAliq;
            VDevTribCBS = config.GCBS.GDevTrib.vDevTrib;
        }

        /// <summary>
        /// Wraps the Mono group in an ImpostoIbsCbs and swaps a missing gMonoPadrao, gMonoReten or
        /// gMonoDif for a new default instance, so all eight Mono properties are read from some
        /// group.
        /// </summary>
        private void CreateMonofasiaGoupContext(GrupoIBSCBSMono contextIBSCBSMonoItem)
        {
            var config = new ImpostoIbsCbs()
            {
                GIBSCBSMono = contextIBSCBSMonoItem
            };

            var contextMonoPadrao = config.GIBSCBSMono?.gMonoPadrao ?? new GrupoMonoPadrao();
            QBCMono = contextMonoPadrao.qBCMono.GetValueOrDefault();
            AdRemIBS = contextMonoPadrao.AdRemIBS.GetValueOrDefault();
            AdRemCBS = contextMonoPadrao.AdRemCBS.GetValueOrDefault();

            var contextMonoReten = config.GIBSCBSMono?.gMonoReten ?? new GrupoMonoReten();
            QBCMonoReten = contextMonoReten.qBCMonoReten.GetValueOrDefault();
            AdRemIBSReten =  contextMonoReten.AdRemIBSReten.GetValueOrDefault();
            AdRemCBSReten = contextMonoReten.AdRemCBSReten.GetValueOrDefault();

            var contextMonoDif = config.GIBSCBSMono?.gMonoDif ?? new GrupoMonoDif();
            PDifIBSMono = contextMonoDif.pDifIBS.GetValueOrDefault();
            PDifCBSMono = contextMonoDif.PDifCBS.GetValueOrDefault();
        }

        /// <summary>
        /// Returns a new item rather than the input. A null input gives all six amounts as 0 and
        /// new GRed, GDevTrib and GDif. Otherwise each null amount becomes 0; for example, PIBSUF
        /// null and PCBS 0.9 give 0 and 0.9.
        /// </summary>
        private GrupoIbsCbsItem InitializeGrupoIbsCbsItem(GrupoIbsCbsItem grupoIbsCbsItem)
        {
            return new GrupoIbsCbsItem()
            {
                PIBSUF = grupoIbsCbsItem?.PIBSUF.GetValueOrDefault() ?? 0,
                PIBSMun = grupoIbsCbsItem?.PIBSMun.GetValueOrDefault() ?? 0,
                PCBS = grupoIbsCbsItem?.PCBS.GetValueOrDefault() ?? 0,
                vCBS = grupoIbsCbsItem?.vCBS.GetValueOrDefault() ?? 0,
                vIBSMun = grupoIbsCbsItem?.vIBSMun.GetValueOrDefault() ?? 0,
                vIBSUF = grupoIbsCbsItem?.vIBSUF.GetValueOrDefault() ?? 0,
                GRed = grupoIbsCbsItem?.GRed ?? new GrupoCamposReducaoAliquota(),
                GDevTrib = grupoIbsCbsItem?.GDevTrib ?? new GrupoInformacoesDevolucaoTributos(),
                GDif = grupoIbsCbsItem?.GDif ?? new GrupoValoresDiferenciados(),
            };
        }

        /// <summary>
        /// Set by CreateContext, after which none of its three codes is null or empty.
        /// </summary>
        public CstTaxGroup CstTaxGroup { get; set; }
        public TaxCalculationExpression Expression { get; set; }
        public double FCP { get; private set; }
        public double FCPSt { get; private set; }
        public GrupoCompraGov GCompraGov { get; set; }
        public IItemNFCe Item { get; set; }
        public double PAliqEfetCBS { get; set; }
        public double PAliqEfetIBSMun { get; set; }
        public double PAliqEfetIBSUF { get; set; }
        public double PAliqEfetRegCBS { get; set; }
        public double PAliqEfetRegIBSMun { get; set; }
        public double PAliqEfetRegIBSUF { get; set; }
        public double PBCOp { get; set; }
        public double PCBS { get; set; }
        public double PCredPresCBS { get; set; }
        public double PCredPresIBS { get; set; }
        public double PCredSN { get; private set; }
        public double PDifCBS { get; set; }
        public double PDifCBSMono { get; set; }
        public double PDifer { get; private set; }
        public double PDifIBSMono { get; set; }
        public double PDifMun { get; set; }
        public double PDifUF { get; set; }
        public double PFCPUFDest { get; private set; }
        public double PIBSMun { get; set; }
        public double PIBSUF { get; set; }
        public double PICMS { get; private set; }
        public double PICMSEfet { get; private set; }
        public double? PICMSInter { get; set; }
        public double? PICMSInterPart { get; set; }
        public double PICMSUFDest { get; private set; }
        public double PIS { get; set; }
        public double PISEspec { get; set; }
        public double PMVAST { get; private set; }
        public double PRedAliqCBS { get; set; }
        public double PRedAliqIBSMun { get; set; }
        public double PRedAliqIBSUF { get; set; }
        public double? PRedAliqReg { get; set; }
        public double PRedBCEfet { get; private set; }
        public double PRedutorGov { get; set; }
        public double QBCMono { get; set; }
        public double QBCMonoReten { get; set; }
        public double QBCProdCofins { get; private set; }
        public double QBCProdCofinsSt { get; private set; }
        public double QBCProdPis { get; private set; }
        public double QBCProdPisSt { get; private set; }
        public double QTrib { get; private set; }
        public double QTribIS { get; set; }
        public double QUnid { get; private set; }
        public double ReducaoBcIcms { get; private set; }
        public double ReducaoBcIcmsSt { get; private set; }
        public string UFST { get; set; }
        public string UTribIS { get; set; }
        public double VAliqProdCofins { get; private set; }
        public double VAliqProdCofinsSt { get; private set; }
        public double VAliqProdPis { get; private set; }
        public double VAliqProdPisSt { get; private set; }
        public double VBCFCPUFDest { get; set; }
        public double VBCSTDest { get; set; }
        public double? VBCUFDest { get; set; }
        public double? VDesc { get; private set; }
        public double VDespAdu { get; private set; }
        public double VDevTribCBS { get; set; }
        public double VDevTribIBSMun { get; set; }
        public double VDevTribIBSUF { get; set; }
        public double VFCPUFDest { get; set; }
        public double? VFrete { get; private set; }
        public double VICMSMono { get; set; }
        public double VICMSSTDest { get; set; }
        public double VICMSUFDest { get; set; }
        public double VII { get; set; }
        public double VIOF { get; private set; }
        public double? VOutro { get; private set; }
        public double VPauta { get; private set; }
        public double VPautaST { get; private set; }
        public double? VPrecoTabMax { get; set; }
        public double VProd { get; private set; }
        public double? VSeg { get; private set; }
        public double VUnid { get; private set; }
        public double? VUnTrib { get; set; }
    }

}
