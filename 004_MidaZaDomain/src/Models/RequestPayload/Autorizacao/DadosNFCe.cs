/*
 * Carries the data for an authorization request: party and address fields, the Entrega, Retirada
 * and _Transporta field groups, item and payment lists, and the document totals. The constructors
 * set two defaults and, unless told not to, create the nested objects and empty lists, so code
 * filling a new instance can add to them without null checks. The Get methods give callers a
 * normalized view: a blank key, CNPJ or email becomes null, the number and series come straight
 * from nNF and serie, and a zero tpEmis is read as TipoEmissao.Normal. Items are read and written
 * through custom converters for both Newtonsoft.Json and System.Text.Json.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.RequestPayload;
using MidaZa.Domain.Models.RequestPayload.Abstractions;

using Newtonsoft.Json;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao;

[ExcludeFromCodeCoverage]
public class DadosNFCe : DadosBase, ICustomData, ITotalizador, IDadosNFCeCalculator
{
    /// <summary>
    /// Calls the bool constructor with true, so any instance made through this constructor,
    /// including one built by a deserializer, starts with non-null nested objects and lists.
    /// </summary>
    public DadosNFCe() : this(true)
    {

    }

    /// <summary>
    /// With initialize false only IndPres and indIEDest are set, leaving DadosFat, DadosRetTransp,
    /// DadosVeicTransp and all ten lists null; use it only when every one of those will be assigned
    /// afterwards, or later reads will hit null.
    /// </summary>
    public DadosNFCe(bool initialize)
    {
        // Both defaults are set before the branch so they hold on either path; a payload that
        // carries its own IndPres or indIEDest overwrites them once the constructor has run.
        IndPres = 1;
        indIEDest = "9";

        if (initialize)
        {
            // Only these three nested objects are created; Agropecuario, avulsa, compra, exporta,
            // infIntermed and the other reference properties stay null until set.
            this.DadosFat = new DadosFat();
            this.DadosRetTransp = new DadosRetTransp();
            this.DadosVeicTransp = new DadosVeicTransp();

            // These properties are declared as IEnumerable, so adding to them needs a cast to List
            // or replacing the whole sequence; only ItemNFCeList is an ICollection that accepts
            // Add directly.
            AutXMLList = new List<AutXML>();
            DupList = new List<DupPayload>();
            ItemNFCeList = new List<IItemNFCe>();
            NFrefList = new List<NFrefPayload>();
            ObsContList = new List<ObsContPayload>();
            ObsFiscoList = new List<ObsFiscoPayload>();
            PagNFCeList = new List<PagNFCePayload>();
            ProcRefList = new List<ProcRefPayload>();
            ReboqueList = new List<ReboquePayload>();
            VolList = new List<VolPayload>();
        }
    }

    public PayloadAgropecuario Agropecuario { get; set; }

    public IEnumerable<AutXML> AutXMLList { get; set; }

    public Avulsa avulsa { get; set; }

    public string balsa_Transporta { get; set; }

    public string CEP { get; set; }

    public string CEPEntrega { get; set; }

    public string CEPRetirada { get; set; }

    public string chNFe { get; set; }

    public int? cMun { get; set; }

    public int? cMunEntrega { get; set; }

    public int? cMunFGIBS { get; set; }

    public int? cMunRetirada { get; set; }

    public string CNPJ { get; set; }

    public string CNPJ_Software_House { get; set; }

    public string CNPJ_Transporta { get; set; }

    public string CNPJEntrega { get; set; }

    public string CNPJRetirada { get; set; }

    public Compra compra { get; set; }
    public bool? Controle_Retorno_PDV { get; set; }

    public int? cPais { get; set; }

    public string cPaisEntrega { get; set; }

    public string cPaisRetirada { get; set; }

    public string CPF_Transporta { get; set; }

    public string CPFEntrega { get; set; }

    public string CPFRetirada { get; set; }

    public string cRegTrib { get; set; }

    public string CRT { get; set; }

    public DadosFat DadosFat { get; set; }

    public DadosRetTransp DadosRetTransp { get; set; }

    public DadosVeicTransp DadosVeicTransp { get; set; }

    public DanfeParams DanfeParams { get; set; }

    public string dCompet { get; set; }

    public string dhCont { get; set; }

    public string dhEmi { get; set; }

    public string dhSaiEnt { get; set; }

    public IEnumerable<DupPayload> DupList { get; set; }

    public string email { get; set; }

    public string EmailEntrega { get; set; }

    public string EmailRetirada { get; set; }

    public Exporta exporta { get; set; }

    public byte finNFe { get; set; }

    public string fone { get; set; }

    public string foneEntrega { get; set; }

    public string foneRetirada { get; set; }

    public GrupoCompraGov GCompraGov { get; set; }

    public GrupoPagamentoAntecipado gPagAntecipado { get; set; }

    public IBSCBSTot IBSCBSTot { get; set; }

    public string IDCONS { get; set; } = null;
    public int idDest { get; set; }

    public string IE { get; set; }

    public string IE_Transporta { get; set; }

    public string IEEntrega { get; set; }

    public string IERetirada { get; set; }

    public string IM { get; set; }
    public string ImpDestConsumidor { get; set; }

    /// <summary>
    /// indFinal, indIntermed, tipoemissao and tpNF are nullable bytes, so absence shows as null,
    /// while finNFe, IndPres, tpEmis and tpImp are plain bytes that read 0 unless set (IndPres is
    /// preset to 1).
    /// </summary>
    public byte? indFinal { get; set; }

    public string indIEDest { get; set; }

    public byte? indIntermed { get; set; }

    public string indPag { get; set; }

    public byte IndPres { get; set; }

    public string IndRatISSQN { get; set; }

    public string infAdFisco { get; set; }

    public string infCpl { get; set; }

    public InfIntermed infIntermed { get; set; }

    public ISTot ISTot { get; set; }

    public string ISUF { get; set; }

    /// <summary>
    /// IItemNFCe is an interface, which neither serializer can create on its own, so each library
    /// is given its own converter for this list; removing either attribute changes how items are
    /// read through that library.
    /// </summary>
    [JsonConverter(typeof(ItemNFCeConverterHelper))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ItemNFCeSystemTextConverterHelper))]
    public ICollection<IItemNFCe> ItemNFCeList { get; set; }
    public string JsonCompactado { get; set; } = null;

    public string modFrete { get; set; }

    public string natOp { get; set; }

    public IEnumerable<NFrefPayload> NFrefList { get; set; }

    public long nNF { get; set; }

    public long nNFSubstituida { get; set; }

    public string nro { get; set; }

    public string nroEntrega { get; set; }

    public string nroRetirada { get; set; }

    public short? NumeroCaixa { get; set; } = null;

    public IEnumerable<ObsContPayload> ObsContList { get; set; }

    public IEnumerable<ObsFiscoPayload> ObsFiscoList { get; set; }

    public IEnumerable<PagNFCePayload> PagNFCeList { get; set; }

    public IEnumerable<ProcRefPayload> ProcRefList { get; set; }

    public string Protocolo { get; set; }
    public double? qBCMono { get; set; }
    public double? qBCMonoRet { get; set; }
    public double? qBCMonoReten { get; set; }

    public string qrCode { get; set; }

    public IEnumerable<ReboquePayload> ReboqueList { get; set; }

    public RetencaoTributos RetencaoTributos { get; set; }

    /// <summary>
    /// Returned as text by GetSerie with no padding, so 1 gives "1" and an unset value gives "0".
    /// </summary>
    public int serie { get; set; }

    public int serieSubstituida { get; set; }

    public string SignAC { get; set; } = null;

    public byte? tipoemissao { get; set; }

    public string TIPOIDCONS { get; set; } = null;

    public byte tpEmis { get; set; }

    public byte tpImp { get; set; }

    public byte? tpNF { get; set; }

    public string TpNFCredito { get; set; }
    public string TpNFDebito { get; set; }

    public string UF { get; set; }

    public string UF_Transporta { get; set; }

    public string urlChave { get; set; }

    public double? vAcresSubtot { get; set; }

    public string vagao_Transporta { get; set; }

    /// <summary>
    /// Totals declared as plain double read 0 when not supplied, while nullable ones such as
    /// vFrete, vSeg or vTroco stay null, which lets code tell an absent value from an explicit
    /// zero.
    /// </summary>
    public double vBC { get; set; }
    public double vBC_COF { get; set; }
    public double vBC_PIS { get; set; }
    public double vBCServ { get; set; }
    public double vBCST { get; set; }
    public double vCOFINS { get; set; }
    public double vCOFINSServ { get; set; }
    public double? vDeducao { get; set; }
    public double vDesc { get; set; }
    public double? vDescCond { get; set; }
    public double? vDescIncond { get; set; }
    public double? vDescSubtot { get; set; }
    public string versao { get; set; }
    public double vFCP { get; set; }
    public double vFCPST { get; set; }
    public double vFCPSTRet { get; set; }
    public double vFCPUFDest { get; set; }
    public double? vFrete { get; set; }
    public double vICMS { get; set; }
    public double vICMSDeson { get; set; }
    public double? vICMSMono { get; set; }
    public double? vICMSMonoRet { get; set; }
    public double? vICMSMonoReten { get; set; }

    public double vICMSUFDest { get; set; }

    public double vICMSUFRemet { get; set; }

    public double? vII { get; set; }

    public double vIPI { get; set; }

    public double vIPIDevol { get; set; }
    public double vISS { get; set; }
    public double? vISSRet { get; set; }
    public double vItem { get; set; }

    public double vNF { get; set; }

    public double? VNFTot { get; set; }

    public IEnumerable<VolPayload> VolList { get; set; }

    public double vOutro { get; set; }
    public double vOutroRet { get; set; }
    public double vPIS { get; set; }
    public double vPISServ { get; set; }

    public double vProd { get; set; }

    public double? vSeg { get; set; }

    public double vServ { get; set; }

    public double vST { get; set; }

    public double vTotTrib { get; set; }
    public double? vTroco { get; set; }
    public string xBairro { get; set; }

    public string xBairroEntrega { get; set; }

    public string xBairroRetirada { get; set; }

    public string xCpl { get; set; }
    public string xCplEntrega { get; set; }

    public string xCplRetirada { get; set; }

    public string xEnder_Transporta { get; set; }

    public string xJust { get; set; }

    public string xLgr { get; set; }

    public string xLgrEntrega { get; set; }

    public string xLgrRetirada { get; set; }

    public string xMun { get; set; }

    public string xMun_Transporta { get; set; }

    public string xMunEntrega { get; set; }

    public string xMunRetirada { get; set; }

    public string xNome { get; set; }

    public string xNome_Transporta { get; set; }

    public string xNomeEntrega { get; set; }

    public string xNomeRetirada { get; set; }

    public string xPais { get; set; }

    public string xPaisEntrega { get; set; }

    public string xPaisRetirada { get; set; }

    public string xUFEntrega { get; set; }

    public string xUFRetirada { get; set; }

    /// <summary>
    /// A null, empty or whitespace-only key becomes null, so callers test a single case; any other
    /// value is returned untrimmed, so " 123" comes back with its leading space.
    /// </summary>
    public string GetChave()
    {
        if (string.IsNullOrWhiteSpace(chNFe))
        {
            return null;
        }

        return chNFe;
    }

    /// <summary>
    /// Same blank-to-null rule as GetChave, applied to CNPJ; the value is not trimmed or
    /// reformatted.
    /// </summary>
    public string GetCnpj()
    {
        if (string.IsNullOrWhiteSpace(CNPJ))
        {
            return null;
        }

        return CNPJ;
    }

    /// <summary>
    /// Returns null for a blank email, unlike DadosCancelamento.GetEmail, which returns an empty
    /// string.
    /// </summary>
    public string GetEmail()
    {
        if (string.IsNullOrWhiteSpace(email))
        {
            return null;
        }

        return email;
    }

    /// <summary>
    /// Returns nNF unchanged, so an unset number reads 0.
    /// </summary>
    public long GetNumeroNota()
    {
        return nNF;
    }

    public string GetSerie()
    {
        return serie.ToString();
    }

    /// <summary>
    /// A tpEmis of 0, the byte default when nothing is sent, maps to TipoEmissao.Normal; any other
    /// byte is cast as it is, with no check that it names a defined member, so 9 yields
    /// (TipoEmissao)9.
    /// </summary>
    public TipoEmissao GetTipoEmissao()
    {
        if (tpEmis == 0) return TipoEmissao.Normal;

        return (TipoEmissao)tpEmis;
    }
}
