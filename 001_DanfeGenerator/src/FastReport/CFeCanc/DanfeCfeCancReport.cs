/*
 * Fills a FastReport report layout for the cancellation receipt of a SAT electronic fiscal coupon.
 * The data comes from a DanfeDataSet plus print options in DadosDanfe. The constructor hooks one
 * handler per band. At each page start, the report parameters are looked up by name and cached in
 * fields. Each band's BeforePrint handler then writes values into those cached parameters just
 * before the band renders. NFe row 0 feeds the parameters named Aut and NFe row 1 feeds those
 * named Canc, so the dataset must hold at least two NFe rows.
 */
using System;
using System.Globalization;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;
using DanfeGenerator.Models.Datasource;
using FastReport;
using FastReport.Data;

namespace DanfeGenerator.FastReport.CFeCanc;

public class DanfeCfeCancReport : global::FastReport.DanfeCfeCanc
{
    private readonly DadosDanfe _dadosDanfe;

    private readonly DanfeDataSet _danfeDataSet;

    /// <summary>
    /// Cached parameter handles stay null until InitializeParameters runs at page start; every
    /// BeforePrint handler below depends on that lookup having happened first.
    /// </summary>
    private Parameter _p_barCodeAut;

    private Parameter _p_barCodeCanc;

    private Parameter _p_chaveConsultaAut;

    private Parameter _p_chaveConsultaCanc;

    private Parameter _p_DateHourCanc;

    private Parameter _p_destxNome;

    private Parameter _p_emitCNPJ;

    private Parameter _p_emitIE;

    private Parameter _p_emitIM;

    private Parameter _p_emitxFant;

    private Parameter _p_emitxNome;

    private Parameter _p_enderEmitCEP;

    private Parameter _p_enderEmitnro;

    private Parameter _p_enderEmitxBairro;

    private Parameter _p_enderEmitxCpl;

    private Parameter _p_enderEmitxLgr;

    private Parameter _p_enderEmitxMun;

    private Parameter _p_footerDateHour;

    private Parameter _p_idConsumidor;

    private Parameter _p_ideNserieSAT;

    private Parameter _p_MsgQRCode;

    private Parameter _p_numCupDesc;

    private Parameter _p_QRCodeAut;

    private Parameter _p_QRCodeCanc;

    private Parameter _p_totValue;

    /// <summary>
    /// Fills the barcode band for the second NFe row, unless the print options ask to hide
    /// barcodes.
    /// </summary>
    private void DivisaoCodBarras_BeforePrint(object sender, EventArgs e)
    {
        if (_dadosDanfe.OcultarCodigoDeBarras)
        {
            DivisaoCodBarras.Visible = false;
            return;
        }

        // Spaces are stripped so the barcode gets only the key characters; for example, "1234
        // 5678" becomes "12345678".
        _p_barCodeCanc.Value = _danfeDataSet.NFe[1].chave.Replace(" ", "");
    }

    /// <summary>
    /// Copies the issuer identity and address from the first emit row, with the CNPJ passed through
    /// the FormatCNPJ extension.
    /// </summary>
    private void DivisaoI_BeforePrint(object sender, EventArgs e)
    {
        _p_emitCNPJ.Value = _danfeDataSet.emit[0].CNPJ.FormatCNPJ();
        _p_emitxFant.Value = _danfeDataSet.emit[0].xFant;
        _p_emitxNome.Value = _danfeDataSet.emit[0].xNome;
        _p_emitIE.Value = _danfeDataSet.emit[0].IE;
        _p_emitIM.Value = _danfeDataSet.emit[0].IM;
        _p_enderEmitxLgr.Value = _danfeDataSet.emit[0].xLgr;
        _p_enderEmitnro.Value = _danfeDataSet.emit[0].nro;
        _p_enderEmitxCpl.Value = _danfeDataSet.emit[0].xCpl;
        _p_enderEmitxBairro.Value = _danfeDataSet.emit[0].xBairro;
        _p_enderEmitxMun.Value = _danfeDataSet.emit[0].xMun;
        _p_enderEmitCEP.Value = _danfeDataSet.emit[0].CEP;
    }

    /// <summary>
    /// Writes the footer fields for the first NFe row: SAT serial, emission date and lookup key.
    /// </summary>
    private void DivisaoIII_BeforePrint(object sender, EventArgs e)
    {
        _p_ideNserieSAT.Value = _danfeDataSet.NFe[0].nSerieSAT;
        _p_footerDateHour.Value = _danfeDataSet.NFe[0].dEmi;
        _p_chaveConsultaAut.Value = _danfeDataSet.NFe[0].chave;
    }

    /// <summary>
    /// Builds the title line from the environment type: "2" uses a zeroed number and "1" uses the
    /// real nNF. Any other value leaves the number empty, which gives "Extrato  CUPOM ..." with two
    /// spaces. For example, tpAmb "1" and nNF "123" give "Extrato 123 CUPOM FISCAL ELETRÔNICO - SAT
    /// CANCELAMENTO".
    /// </summary>
    private void DivisaoIIpartI_BeforePrint(object sender, EventArgs e)
    {
        var numeroCupom = string.Empty;
        switch (_danfeDataSet.NFe[0].tpAmb)
        {
            case "2":
                numeroCupom = "000000";
                break;
            case "1":
                numeroCupom = _danfeDataSet.NFe[0].nNF;
                break;
        }

        _p_numCupDesc.Value = "Extrato " + numeroCupom + " CUPOM FISCAL ELETRÔNICO - SAT CANCELAMENTO";
    }

    /// <summary>
    /// Reads only row 0 of dest and total, so both tables need at least one row even when no
    /// consumer is identified.
    /// </summary>
    private void DivisaoIIpartIII_BeforePrint(object sender, EventArgs e)
    {
        _p_idConsumidor.Value = _danfeDataSet.dest[0].CPF;
        _p_destxNome.Value = _danfeDataSet.dest[0].xNome;
        _p_totValue.Value = _danfeDataSet.total[0].vNF;
    }

    /// <summary>
    /// Same hide-or-fill rule as DivisaoCodBarras, but it uses the first NFe row and its own band.
    /// </summary>
    private void DivisaoIV_BeforePrint(object sender, EventArgs e)
    {
        if (_dadosDanfe.OcultarCodigoDeBarras)
        {
            DivisaoIV.Visible = false;
            return;
        }

        _p_barCodeAut.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
    }

    private void DivisaoQRCode_BeforePrint(object sender, EventArgs e)
    {
        _p_QRCodeCanc.Value = _dadosDanfe.UrlCancelamento;
    }

    /// <summary>
    /// When the app name is null or empty, the parameter is left unchanged rather than cleared.
    /// </summary>
    private void DivisaoQRCodeMsg_BeforePrint(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(_dadosDanfe.NomeAppMobileUF))
            _p_MsgQRCode.Value = "Consulte o QR Code pelo aplicativo " + _dadosDanfe.NomeAppMobileUF +
                                 ", disponível na AppStore (Apple) e PlayStore (Android)";
    }

    /// <summary>
    /// Sets p_ideNserieSAT again from row 0, the same value DivisaoIII writes, so the shared
    /// parameter holds it whichever band prints first. Date and key come from row 1.
    /// </summary>
    private void DivisaoRodapeInf_BeforePrint(object sender, EventArgs e)
    {
        _p_ideNserieSAT.Value = _danfeDataSet.NFe[0].nSerieSAT;
        _p_DateHourCanc.Value = _danfeDataSet.NFe[1].dEmi;
        _p_chaveConsultaCanc.Value = _danfeDataSet.NFe[1].chave;
    }

    private void DivisaoV_BeforePrint(object sender, EventArgs e)
    {
        _p_QRCodeAut.Value = _dadosDanfe.UrlAutorizacao;
    }

    /// <summary>
    /// Resolves every report parameter by its name in the layout; a name changed in the layout must
    /// be changed here too.
    /// </summary>
    private void InitializeParameters()
    {
        _p_footerDateHour = Report.GetParameterByName("p_footerDateHour");
        _p_barCodeAut = Report.GetParameterByName("p_barCodeAut");
        _p_MsgQRCode = Report.GetParameterByName("p_MsgQRCode");
        _p_emitCNPJ = Report.GetParameterByName("p_emitCNPJ");
        _p_chaveConsultaAut = Report.GetParameterByName("p_chaveConsultaAut");
        _p_totValue = Report.GetParameterByName("p_totValue");
        _p_numCupDesc = Report.GetParameterByName("p_numCupDesc");
        _p_DateHourCanc = Report.GetParameterByName("p_DateHourCanc");
        _p_barCodeCanc = Report.GetParameterByName("p_barCodeCanc");
        _p_chaveConsultaCanc = Report.GetParameterByName("p_chaveConsultaCanc");
        _p_QRCodeAut = Report.GetParameterByName("p_QRCodeAut");
        _p_QRCodeCanc = Report.GetParameterByName("p_QRCodeCanc");
        _p_idConsumidor = Report.GetParameterByName("p_idConsumidor");
        _p_emitxFant = Report.GetParameterByName("p_emitxFant");
        _p_emitxNome = Report.GetParameterByName("p_emitxNome");
        _p_enderEmitxLgr = Report.GetParameterByName("p_enderEmitxLgr");
        _p_enderEmitnro = Report.GetParameterByName("p_enderEmitnro");
        _p_enderEmitxCpl = Report.GetParameterByName("p_enderEmitxCpl");
        _p_enderEmitxBairro = Report.GetParameterByName("p_enderEmitxBairro");
        _p_enderEmitxMun = Report.GetParameterByName("p_enderEmitxMun");
        _p_enderEmitCEP = Report.GetParameterByName("p_enderEmitCEP");
        _p_emitIE = Report.GetParameterByName("p_emitIE");
        _p_emitIM = Report.GetParameterByName("p_emitIM");
        _p_destxNome = Report.GetParameterByName("p_destxNome");
        _p_ideNserieSAT = Report.GetParameterByName("p_ideNserieSAT");
    }

    private void LogoCabecalho_BeforePrint(object sender, EventArgs e)
    {
        UtilDanfeGenerator.SetBitmap(_dadosDanfe, logoCabecalho);
    }

    /// <summary>
    /// Runs the parameter lookup at the start of each page, so the cached handles are refreshed
    /// before that page's bands print.
    /// </summary>
    private void Page_StartPage(object sender, EventArgs e)
    {
        InitializeParameters();
    }

    private void PageFooter1_BeforePrint(object sender, EventArgs e)
    {
        PageFooter1.Visible = _dadosDanfe.ImprimeRodape;
    }

    public DanfeCfeCancReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe)
    {
        // DefaultThreadCurrentCulture is process-wide, so this changes the default culture for
        // every thread without its own culture, not only for this report.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
        _danfeDataSet = danfeDataSet;
        _dadosDanfe = dadosDanfe;
        // Only bands wired here get data; a handler added above does nothing until it is
        // subscribed in this list.
        Page.StartPage += Page_StartPage;
        DivisaoI.BeforePrint += DivisaoI_BeforePrint;
        DivisaoIIpartI.BeforePrint += DivisaoIIpartI_BeforePrint;
        DivisaoIIpartIII.BeforePrint += DivisaoIIpartIII_BeforePrint;
        DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
        DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
        DivisaoV.BeforePrint += DivisaoV_BeforePrint;
        DivisaoRodapeInf.BeforePrint += DivisaoRodapeInf_BeforePrint;
        DivisaoCodBarras.BeforePrint += DivisaoCodBarras_BeforePrint;
        DivisaoQRCode.BeforePrint += DivisaoQRCode_BeforePrint;
        DivisaoQRCodeMsg.BeforePrint += DivisaoQRCodeMsg_BeforePrint;
        PageFooter1.BeforePrint += PageFooter1_BeforePrint;
        logoCabecalho.BeforePrint += LogoCabecalho_BeforePrint;
    }
}
