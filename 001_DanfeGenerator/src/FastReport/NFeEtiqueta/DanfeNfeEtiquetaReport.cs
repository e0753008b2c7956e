/*
 * Fills the parameters of a FastReport label layout from a DanfeDataSet and a DadosDanfe. The
 * constructor sets the default thread culture and subscribes a page-start handler plus one
 * BeforePrint handler for each of the five sections. The page-start handler looks up each
 * parameter object by name into the fields. Each section handler then copies values from the first
 * row of its dataset tables into those parameters, and hides labels or the whole section when the
 * data is missing.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using FastReport;
using System;
using System.Linq;
using DanfeNfeEtiqueta = FastReport.DanfeNfeEtiqueta;
using FrParameter = FastReport.Data.Parameter;

namespace DanfeGenerator.FastReport.NFeEtiqueta
{
  public class DanfeNfeEtiquetaReport : DanfeNfeEtiqueta
  {
    private readonly DadosDanfe _dadosDanfe;
    /// <summary>
    /// Only row 0 of each table read here is ever used. Any further rows are ignored.
    /// </summary>
    private readonly DanfeDataSet _danfeDataSet;
    /// <summary>
    /// These parameter fields stay null until InitializeParameters assigns them at page start.
    /// </summary>
    private FrParameter _p_BairroDest;
    private FrParameter _p_BairroEmit;
    private FrParameter _p_Barcode;
    private FrParameter _p_CepDest;
    private FrParameter _p_CepEmit;
    private FrParameter _p_ChaveAcesso;
    private FrParameter _p_CidadeDest;
    private FrParameter _p_CidadeEmit;
    private FrParameter _p_CnpjDest;
    private FrParameter _p_CnpjEmit;
    private FrParameter _p_DataEmissao;
    private FrParameter _p_EnderDest;
    private FrParameter _p_EnderEmit;
    private FrParameter _p_Especie;
    private FrParameter _p_IEDest;
    private FrParameter _p_IEEmit;
    private FrParameter _p_InfoCompl;
    private FrParameter _p_NatOp;
    private FrParameter _p_NomeDest;
    private FrParameter _p_NomeEmit;
    private FrParameter _p_NumNota;
    private FrParameter _p_PesoBruto;
    private FrParameter _p_PesoLiq;
    private FrParameter _p_ProtAut;
    private FrParameter _p_QntVol;
    private FrParameter _p_Serie;
    private FrParameter _p_TipoFrete;
    private FrParameter _p_TipoNF;
    private FrParameter _p_UFDest;
    private FrParameter _p_UFEmit;
    private FrParameter _p_VlrTotalNota;

    public DanfeNfeEtiquetaReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe)
    {
      var cultureInfo = CultureInfoExtensions.GetCultureInfo();
      // DefaultThreadCurrentCulture is the default culture for any thread in the application
      // domain that has not set its own culture. It remains in effect after this report is
      // finished.
      System.Globalization.CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
      _dadosDanfe = dadosDanfe;
      _danfeDataSet = danfeDataSet;
      // The section handlers dereference the parameter fields, so they depend on this page-start
      // lookup having run before any section prints.
      NFeEtiqueta.StartPage += NFeEtiqueta_StartPage;
      DivisaoI.BeforePrint += DivisaoI_BeforePrint;
      DivisaoII.BeforePrint += DivisaoII_BeforePrint;
      DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
      DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
      DivisaoV.BeforePrint += DivisaoV_BeforePrint;
    }

    private void DivisaoI_BeforePrint(object sender, EventArgs e)
    {
      if (_danfeDataSet.NFe.Any())
      {
        // int.Parse throws a FormatException for a non-numeric tpNF. Only 0 gives ENTRADA; "1", or
        // any other integer, gives "1 - SAÍDA".
        var tipoNF = int.Parse(_danfeDataSet.NFe[0].tpNF);
        _p_TipoNF.Value = tipoNF == 0 ? $"0 - ENTRADA" : $"1 - SAÍDA";
        _p_NumNota.Value = _danfeDataSet.NFe[0].nNF;
        _p_Serie.Value = _danfeDataSet.NFe[0].serie;
        _p_NatOp.Value = _danfeDataSet.NFe[0].natOp.ToUpper();
        _p_DataEmissao.Value = _danfeDataSet.NFe[0].dEmi.FormatToDateTimeString();
        // The barcode gets the access key with every space removed, for example "12 34" becomes
        // "1234". The display parameter keeps the spaces.
        _p_Barcode.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
        _p_ChaveAcesso.Value = _danfeDataSet.NFe[0].chave;
        _p_ProtAut.Value = _danfeDataSet.NFe[0].nProt;
      }

      // The total is shown only when a total row exists and the caller asked for it. Otherwise
      // both the caption and the value label are hidden.
      if (_danfeDataSet.total.Any() && _dadosDanfe.ImprimeVlrNfe)
      {
        _p_VlrTotalNota.Value = _danfeDataSet.total[0].vNF;
      }
      else
      {
        lblVlrNFTitle.Visible = false;
        lblVlrTotNF.Visible = false;
      }
    }

    private void DivisaoII_BeforePrint(object sender, EventArgs e)
    {
      if (_danfeDataSet.emit.Any())
      {
        _p_NomeEmit.Value = _danfeDataSet.emit[0].xNome;
        _p_CnpjEmit.Value = _danfeDataSet.emit[0].CNPJ;
        _p_IEEmit.Value = _danfeDataSet.emit[0].IE;
        // A null xLgr, xBairro or xMun makes ToUpper throw a NullReferenceException.
        _p_EnderEmit.Value = _danfeDataSet.emit[0].xLgr.ToUpper() + ", " + _danfeDataSet.emit[0].nro;
        _p_BairroEmit.Value = _danfeDataSet.emit[0].xBairro.ToUpper();
        _p_CepEmit.Value = _danfeDataSet.emit[0].CEP;
        _p_UFEmit.Value = _danfeDataSet.emit[0].UF;
        _p_CidadeEmit.Value = _danfeDataSet.emit[0].xMun.ToUpper();
      }
    }

    private void DivisaoIII_BeforePrint(object sender, EventArgs e)
    {
      // With no recipient row, the whole section is hidden and its parameters are left unset.
      if (!_danfeDataSet.dest.Any())
      {
        DivisaoIII.Visible = false;
        return;
      }

      _p_NomeDest.Value = _danfeDataSet.dest[0].xNome;
      // The document field is filled from CPF, the column where the dataset keeps the recipient's
      // formatted CPF or CNPJ.
      _p_CnpjDest.Value = _danfeDataSet.dest[0].CPF;
      _p_IEDest.Value = _danfeDataSet.dest[0].IE;
      _p_EnderDest.Value = _danfeDataSet.dest[0].xLgr.ToUpper() + ", " + _danfeDataSet.dest[0].nro;
      _p_BairroDest.Value = _danfeDataSet.dest[0].xBairro.ToUpper();
      _p_CepDest.Value = _danfeDataSet.dest[0].CEP;
      _p_UFDest.Value = _danfeDataSet.dest[0].UF;
      _p_CidadeDest.Value = _danfeDataSet.dest[0].xMun.ToUpper();

      var ie = _danfeDataSet.dest[0].IE;
      // An empty IE hides both its label and caption. A non-empty IE is written into the
      // recipient's IE parameter.
      if (string.IsNullOrEmpty(ie))
      {
        lblIEDest.Visible = false;
        lblIEDestTitle.Visible = false;
      }
      else
        _p_IEDest.Value = ie;
    }

    private void DivisaoIV_BeforePrint(object sender, EventArgs e)
    {
      if (!_danfeDataSet.transp.Any())
      {
        DivisaoIV.Visible = false;
        return;
      }
      _p_TipoFrete.Value = _danfeDataSet.transp[0].modFrete.ToUpper();

      // Volume parameters are written only when a vol row exists. Otherwise they keep whatever
      // values they already held.
      if(_danfeDataSet.vol.Any())
      {
        _p_QntVol.Value = _danfeDataSet.vol[0].qVol;
        _p_Especie.Value = _danfeDataSet.vol[0].esp;
        _p_PesoBruto.Value = _danfeDataSet.vol[0].pesoB;
        _p_PesoLiq.Value = _danfeDataSet.vol[0].pesoL;
      }
    }

    private void DivisaoV_BeforePrint(object sender, EventArgs e)
    {
      // Only the first infAd row's text is used. With no row, the section is hidden.
      if (_danfeDataSet.infAd.Any())
      {
        _p_InfoCompl.Value = _danfeDataSet.infAd[0].infCpl;
      }
      else
        DivisaoV.Visible = false;
    }

    /// <summary>
    /// Each name must match a parameter defined in the report layout, because the section handlers
    /// write to whatever object is returned.
    /// </summary>
    private void InitializeParameters()
    {
      _p_TipoNF = Report.GetParameterByName("p_TipoNF");
      _p_NumNota = Report.GetParameterByName("p_NumNota");
      _p_Serie = Report.GetParameterByName("p_Serie");
      _p_VlrTotalNota = Report.GetParameterByName("p_VlrTotalNota");
      _p_NatOp = Report.GetParameterByName("p_NatOp");
      _p_DataEmissao = Report.GetParameterByName("p_DataEmissao");
      _p_Barcode = Report.GetParameterByName("p_Barcode");
      _p_ChaveAcesso = Report.GetParameterByName("p_ChaveAcesso");
      _p_ProtAut = Report.GetParameterByName("p_ProtAut");
      _p_NomeEmit = Report.GetParameterByName("p_NomeEmit");
      _p_CnpjEmit = Report.GetParameterByName("p_CnpjEmit");
      _p_IEEmit = Report.GetParameterByName("p_IEEmit");
      _p_EnderEmit = Report.GetParameterByName("p_EnderEmit");
      _p_BairroEmit = Report.GetParameterByName("p_BairroEmit");
      _p_CepEmit = Report.GetParameterByName("p_CepEmit");
      _p_UFEmit = Report.GetParameterByName("p_UFEmit");
      _p_CidadeEmit = Report.GetParameterByName("p_CidadeEmit");
      _p_NomeDest = Report.GetParameterByName("p_NomeDest");
      _p_CnpjDest = Report.GetParameterByName("p_CnpjDest");
      _p_CidadeDest = Report.GetParameterByName("p_CidadeDest");
      _p_EnderDest = Report.GetParameterByName("p_EnderDest");
      _p_BairroDest = Report.GetParameterByName("p_BairroDest");
      _p_CepDest = Report.GetParameterByName("p_CepDest");
      _p_IEDest = Report.GetParameterByName("p_IEDest");
      _p_UFDest = Report.GetParameterByName("p_UFDest");
      _p_TipoFrete = Report.GetParameterByName("p_TipoFrete");
      _p_QntVol = Report.GetParameterByName("p_QntVol");
      _p_Especie = Report.GetParameterByName("p_Especie");
      _p_PesoBruto = Report.GetParameterByName("p_PesoBruto");
      _p_PesoLiq = Report.GetParameterByName("p_PesoLiq");
      _p_InfoCompl = Report.GetParameterByName("p_InfoCompl");
    }

    /// <summary>
    /// This runs at every page start, so the fields are looked up again for each page.
    /// </summary>
    private void NFeEtiqueta_StartPage(object sender, EventArgs e)
    {
      InitializeParameters();
    }
  }
}
