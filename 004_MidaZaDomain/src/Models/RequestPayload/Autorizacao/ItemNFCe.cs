/*
 * Invoice line item implementing IItemNFCe: a large property bag of codes, quantities, rates and
 * amounts, plus nested groups for taxes, fuel origin, vehicles, medicines, traceability and
 * observations. The constructor fills five collection properties with empty lists, while ArmaList,
 * detExportList, DIList and Expressions start null. JsonIgnore keeps two members out of JSON:
 * Expressions, and Position, which only SetPosition can change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.SolucaoFiscal.Taxes;
using Newtonsoft.Json;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ItemNFCe : IItemNFCe
    {
        /// <summary>
        /// These empty lists let code enumerate the five collections without a null check, until a
        /// setter or JSON with an explicit null replaces them.
        /// </summary>
        public ItemNFCe()
        {
            // NVEXMLList and ObsFiscoDetList are declared as IEnumerable, so through the property
            // type callers can only enumerate them even though a List sits behind them.
            NVEXMLList = new List<NveXml>();
            ObsFiscoDetList = new List<ObsFiscoDet>();
            // RastroList is also typed IEnumerable, while OrigCombList and CreditoPresumidoList
            // are typed List, so callers can Add to those two directly.
            RastroList = new List<RastroPayload>();
            OrigCombList = new List<OrigCombPayload>();
            CreditoPresumidoList = new List<CreditoPresumidoPayload>();
        }

        public double? adRemICMS { get; set; }
        public double? adRemICMSRet { get; set; }
        public double? adRemICMSReten { get; set; }
        /// <summary>
        /// Gets no constructor default, so it stays null until assigned and callers must check for
        /// null before enumerating it.
        /// </summary>
        public IEnumerable<Arma> ArmaList { get; set; }
        public string cBarra { get; set; }
        public string cBarraTrib { get; set; }
        public string cBenef { get; set; }
        public string cBenefRBC { get; set; }
        public string cEAN { get; set; }
        public string cEANTrib { get; set; }
        public string cEnq { get; set; }
        public string CEST { get; set; }
        /// <summary>
        /// A non-nullable int, so a missing value reads as 0 rather than as absent. cMun_ISSQN,
        /// cMunFG, nItem, motDesICMS, medQtdLote and qSelo follow the same rule.
        /// </summary>
        public int CFOP { get; set; }
        public string clEnq { get; set; }
        public string cListServ { get; set; }
        public int cMun_ISSQN { get; set; }
        public int cMunFG { get; set; }
        public string cNatOp_ISSQN { get; set; }
        public string CNPJFab { get; set; }
        public string CODIF { get; set; }
        /// <summary>
        /// Plain bool, so it defaults to false when not supplied, as PISST does.
        /// </summary>
        public bool COFINSST { get; set; }
        public string cPais_ISSQN { get; set; }
        public string cProd { get; set; }
        public string cProdANP { get; set; }
        public string cProdANVISA { get; set; }
        public List<CreditoPresumidoPayload> CreditoPresumidoList { get; set; }
        public string cSelo { get; set; }
        public string cServico_ISSQN { get; set; }
        public string cServTribMun_ISSQN { get; set; }
        public string CST_COF { get; set; }
        public string CST_CSOSN { get; set; }
        public string CST_IPI { get; set; }
        public string CST_PIS { get; set; }
        public string descANP { get; set; }
        /// <summary>
        /// Like ArmaList and DIList, this has no constructor default and starts null.
        /// </summary>
        public IEnumerable<detExport> detExportList { get; set; }
        public DfeReferenciado DfeReferenciado { get; set; }
        public IEnumerable<DI> DIList { get; set; }
        public string EXTIPI { get; set; }
        public Grupo_II Grupo_II { get; set; }
        public ImpostoIbsCbsFormula IBSCBS { get; set; }
        public string indBemMovelUsado { get; set; }
        /// <summary>
        /// Nullable byte, so a missing value stays null. The plain byte orig defaults to 0 instead.
        /// </summary>
        public byte? indDeduzDeson { get; set; }
        public string indEscala { get; set; }
        public string indIncentivo_ISSQN { get; set; }
        public string indISS_ISSQN { get; set; }
        public string indRegra { get; set; }
        public int? indSomaCOFINSST { get; set; }
        public int? indSomaPISST { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays null, unlike the plain byte orig.
        /// </summary>
        public byte? IndTot { get; set; }
        public string infAdProd { get; set; }
        public int? tpCredPresIBSZFM { get; set; }
        public ImpostoSeletivoFormula IS { get; set; }
        public ItemIcmsPart ItemICMSPart { get; set; }
        public ItemIcmsSt ItemICMSST { get; set; }
        public ItemImpostoDevol ItemImpostoDevol { get; set; }
        /// <summary>
        /// medFabr and medVal are non-nullable DateTime values, so an item without these values
        /// carries DateTime.MinValue in both.
        /// </summary>
        public DateTime medFabr { get; set; }
        public string medNumLote { get; set; }
        public int medQtdLote { get; set; }
        public DateTime medVal { get; set; }
        public byte? modBC { get; set; }
        public byte? modBCST { get; set; }
        public int motDesICMS { get; set; }
        public int? motDesICMSST { get; set; }
        public int? motRedAdRem { get; set; }
        public string nBico { get; set; }
        public string nBomba { get; set; }
        public string NCM { get; set; }
        public string nFCI { get; set; }
        public int nItem { get; set; }
        public string nItem_Classifica { get; set; }
        public string nItemPed { get; set; }
        public string nProcesso_ISSQN { get; set; }
        public string nRECOPI { get; set; }
        public string nTanque { get; set; }
        public IEnumerable<NveXml> NVEXMLList { get; set; }
        public IEnumerable<ObsFiscoDet> ObsFiscoDetList { get; set; }
        public ObsItem obsItem { get; set; }
        /// <summary>
        /// Plain byte with no nullable form, so an unset value and an explicit 0 cannot be told
        /// apart.
        /// </summary>
        public byte orig { get; set; }
        public List<OrigCombPayload> OrigCombList { get; set; }
        public double? pBio { get; set; }
        public double? pCOFINS { get; set; }
        public double? pCOFINSST { get; set; }
        public double? pCredSN { get; set; }
        /// <summary>
        /// Plain double, so a missing value reads as 0. The nullable doubles around it, such as
        /// pDif, read as null when missing, and code that sums them must handle both cases.
        /// </summary>
        public double pDevol { get; set; }
        public double? pDif { get; set; }
        public double? pFCP { get; set; }
        public double? pFCPDif { get; set; }
        public double? pFCPST { get; set; }
        public double? pFCPSTRet { get; set; }
        public double? pFCPUFDest { get; set; }
        public double? pGLP { get; set; }
        public double? pGNi { get; set; }
        public double? pGNn { get; set; }
        public double? pICMS { get; set; }
        public double? pICMS_SAT { get; set; }
        public double? pICMSEfet { get; set; }
        /// <summary>
        /// pICMSInter, pICMSInterPart, pICMSUFDest, vBCUFDest, vICMSUFDest and vICMSUFRemet are all
        /// plain doubles defaulting to 0, not nullable like most amounts here.
        /// </summary>
        public double pICMSInter { get; set; }
        public double pICMSInterPart { get; set; }
        public double? pICMSST { get; set; }
        public double pICMSUFDest { get; set; }
        public double? pIPI { get; set; }
        public bool PISST { get; set; }
        public double? pMixGN { get; set; }
        public double? pMVAST { get; set; }
        public double? pPIS { get; set; }
        public double? pPISST { get; set; }
        public double? pRedAdRem { get; set; }
        public double? pRedBC { get; set; }
        public double? pRedBCEfet { get; set; }
        public double? pRedBCST { get; set; }
        public double? pST { get; set; }
        public double? qBCMono { get; set; }
        public double? qBCMonoRet { get; set; }
        public double? qBCMonoReten { get; set; }
        public double? qBCProd { get; set; }
        public double? qBCProd_COF { get; set; }
        public double? qBCProd_PIS { get; set; }
        public double? qBCProdCOFINSST { get; set; }
        public double? qBCProdPISST { get; set; }
        public double? qCom { get; set; }
        public int qSelo { get; set; }
        public double? qTemp { get; set; }
        public double? qTrib { get; set; }
        public double? qUnid { get; set; }
        /// <summary>
        /// Filled with an empty list by the constructor, although a later assignment can replace it
        /// with null.
        /// </summary>
        public IEnumerable<RastroPayload> RastroList { get; set; }
        public string uCom { get; set; }
        public string UFCons { get; set; }
        public string uTrib { get; set; }
        public double? vAliq_ISSQN { get; set; }
        public double? vAliqProd { get; set; }
        public double? vAliqProd_COF { get; set; }
        public double? vAliqProd_PIS { get; set; }
        public double? vAliqProdCOFINSST { get; set; }
        public double? vAliqProdPISST { get; set; }
        public double? vBC { get; set; }
        public double? vBC_COF { get; set; }
        public double? vBC_COFINSST { get; set; }
        public double? vBC_IPI { get; set; }
        public double? vBC_ISSQN { get; set; }
        public double? vBC_PIS { get; set; }
        public double? vBC_PISST { get; set; }
        public double? vBCEfet { get; set; }
        public double? vBCFCP { get; set; }
        public double? vBCFCPST { get; set; }
        public double? vBCFCPSTRet { get; set; }
        public double? vBCFCPUFDest { get; set; }
        public double? vBCST { get; set; }
        public double? vBCSTRet { get; set; }
        public double vBCUFDest { get; set; }
        public double? vCIDE { get; set; }
        public double? vCOFINS { get; set; }
        public double? vCOFINSST { get; set; }
        public double? vCredICMSSN { get; set; }
        public double? vDeducao_ISSQN { get; set; }
        public double? vDesc { get; set; }
        public double? vDescCond_ISSQN { get; set; }
        public double? vDescIncond_ISSQN { get; set; }
        public VeicProd veicProd { get; set; }
        public double? vEncFin { get; set; }
        public double? vEncIni { get; set; }
        public double? vFCP { get; set; }
        public double? vFCPDif { get; set; }
        public double? vFCPEfet { get; set; }
        public double? vFCPST { get; set; }
        public double? vFCPSTRet { get; set; }
        public double? vFCPUFDest { get; set; }
        public double? vFrete { get; set; }
        public double? vICMS { get; set; }
        public double? vICMSDeson { get; set; }
        public double? vICMSDif { get; set; }
        public double? vICMSEfet { get; set; }
        public double? vICMSMono { get; set; }
        public double? vICMSMonoDif { get; set; }
        public double? vICMSMonoOp { get; set; }
        public double? vICMSMonoRet { get; set; }
        public double? vICMSMonoReten { get; set; }
        public double? vICMSOp { get; set; }
        public double? vICMSST { get; set; }
        public double? vICMSSTDeson { get; set; }
        public double? vICMSSTRet { get; set; }
        public double? vICMSSubstituto { get; set; }
        public double vICMSUFDest { get; set; }
        public double vICMSUFRemet { get; set; }
        public double? vIPI { get; set; }
        public double? vISSQN { get; set; }
        public double? vISSRet_ISSQN { get; set; }
        public double? vItem { get; set; }
        public double? vOutro { get; set; }
        public double? vOutro_ISSQN { get; set; }
        public double? vPart { get; set; }
        public double? vPIS { get; set; }
        public double? vPISST { get; set; }
        /// <summary>
        /// Plain double here, while Med.vPMC is nullable, so moving a value between the two needs a
        /// null decision.
        /// </summary>
        public double vPMC { get; set; }
        public double? vProd { get; set; }
        public double? vSeg { get; set; }
        /// <summary>
        /// Plain double defaulting to 0, so an item that never sets it adds 0 to any total built
        /// from this field.
        /// </summary>
        public double vTotTrib { get; set; }
        public double? vUnCom { get; set; }
        public double? vUnid { get; set; }
        public double? vUnTrib { get; set; }
        public string xMotivoIsencao { get; set; }
        public string xPed { get; set; }
        public string xProd { get; set; }
        public double? vPauta { get; set; }
        public double? vPautaST { get; set; }
        public double? vPrecoTabMax { get; set; }
        public string cEANSefaz { get; set; }

        /// <summary>
        /// Kept out of JSON by JsonIgnore and not created by the constructor, so it is null until
        /// code assigns it and it is lost on any serialize and deserialize round trip.
        /// </summary>
        [JsonIgnore]
        public List<TaxCalculationExpression> Expressions { get; set; }

        /// <summary>
        /// The private setter means only SetPosition changes this value. JsonIgnore keeps it out of
        /// JSON, so an item read from JSON starts at 0 until SetPosition is called.
        /// </summary>
        [JsonIgnore]
        public int Position { get; private set; }
        public string UFST { get; set; }
        public double? pBCOp { get; set; }
        public double? vBCSTDest { get; set; }
        public double? vICMSSTDest { get; set; }

        /// <summary>
        /// Stores the value as given with no range check, so SetPosition(-1) leaves Position at -1.
        /// </summary>
        public void SetPosition(int position)
        {
            Position = position;
        }


    }
}
