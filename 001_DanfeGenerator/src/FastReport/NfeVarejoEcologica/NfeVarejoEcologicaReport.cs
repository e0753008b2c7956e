/*
 * Fills the ecological NFC-e DANFE from a DanfeDataSet and the DadosDanfe request by attaching
 * handlers to the report's StartPage event and to its bands' BeforePrint events. On each page
 * start the report parameters are looked up by name into the private fields. Each band handler
 * then writes values into those parameters or hides its band when the data it shows is absent. The
 * copy type set through SetDocumentCopyType picks the copy label in the NFC-e identification
 * block, so it has to be set before the report is prepared.
 */
using System;
using System.Globalization;
using System.Linq;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;
using DanfeGenerator.Models.Datasource;
using FastReport;
using FastReport.Data;
using MidaZa.Domain.Extensions;
using static DanfeGenerator.Common.NFCeCommon;
using static DanfeGenerator.Helpers.UtilDanfeGenerator;

namespace DanfeGenerator.FastReport.NfeVarejoEcologica;

/// <summary>
/// Generates the DANFE NFC-e in the ecological version - Fast Report.
/// </summary>
public class NfeVarejoEcologicaReport : DanfeNfeVarejoEcologica
{
    #region Variaveis Privadas

    /// <summary>
    /// Request data: source XML, authorization URL, print message and footer flag.
    /// </summary>
    private readonly DadosDanfe _dadosDanfe;
    private readonly DanfeDataSet _danfeDataSet;
    /// <summary>
    /// Read only by DivisaoXII_BeforePrint to choose the copy label.
    /// </summary>
    private Models.Via _documentCopyType;

    private Parameter _p_AmbHomol;
    private Parameter _p_Chave;
    private Parameter _p_cProd;
    private Parameter _p_Desconto;
    private Parameter _p_DtHrRecebimento;
    private Parameter _p_EnderecoEmit;
    private Parameter _p_FormaPag;
    private Parameter _p_Frete;
    private Parameter _p_InfoComplement;
    private Parameter _p_InfoConsumidor;
    private Parameter _p_InfosEmit;
    private Parameter _p_InfosNFCe;
    private Parameter _p_LeiDilma;
    private Parameter _p_MsgFiscal;
    private Parameter _p_MsgImpressao;
    private Parameter _p_NumProt;
    private Parameter _p_QRCode;
    private Parameter _p_QtdTotalProd;
    private Parameter _p_qTrib;
    private Parameter _p_TipoPag;
    private Parameter _p_Troco;
    private Parameter _p_UrlDanfe;

    private Parameter _p_VlrOutros;
    private Parameter _p_VlrPag;
    private Parameter _p_VlrTotalProd;
    private Parameter _p_VlUnitProd;
    private Parameter _p_vNF;
    private Parameter _p_vTotal;
    private Parameter _p_xProd;

    private Parameter _p_valorBaseCalculoIbsCbs;
    private Parameter _p_valorCbs;
    private Parameter _p_valorIbsUf;
    private Parameter _p_valorIbsMun;

    #endregion

    #region Inicializacao de Campos

    public NfeVarejoEcologicaReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe)
    {
        // Sets the default culture for threads that haven't set their own, which affects how the
        // values below are parsed and turned into text.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
        _dadosDanfe = dadosDanfe;
        _danfeDataSet = danfeDataSet;

        // StartPage fills the parameter fields, so it must fire before any BeforePrint handler
        // writes to them.
        NFCeEcologica.StartPage += NFCeEcologica_StartPage;
        PageHeader.BeforePrint += PageHeader_BeforePrint;
        DivisaoI.BeforePrint += DivisaoI_BeforePrint;
        DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
        DivisaoV.BeforePrint += DivisaoV_BeforePrint;
        DivisaoVI.BeforePrint += DivisaoVI_BeforePrint;
        DivisaoVII.BeforePrint += DivisaoVII_BeforePrint;
        DivisaoIbsCbs.BeforePrint += DivisaoIbsCbs_BeforePrint;
        DivisaoVIII.BeforePrint += DivisaoVIII_BeforePrint;
        DivisaoX.BeforePrint += DivisaoX_BeforePrint;
        DivisaoXI.BeforePrint += DivisaoXI_BeforePrint;
        DivisaoXII.BeforePrint += DivisaoXII_BeforePrint;
        DivisaoXIII.BeforePrint += DivisaoXIII_BeforePrint;
        PageFooter.BeforePrint += PageFooter_BeforePrint;
        imgLogo.BeforePrint += ImgLogo_BeforePrint;
    }

    #endregion

    #region Eventos Fast Report

    private void PageHeader_BeforePrint(object sender, EventArgs e)
    {
        // Only the first emit row is read, so the data set needs at least one.
        _p_InfosEmit.Value = $"CNPJ: {_danfeDataSet.emit[0].CNPJ} {_danfeDataSet.emit[0].xNome}";
        _p_EnderecoEmit.Value =
            $"{_danfeDataSet.emit[0].xLgr}, {_danfeDataSet.emit[0].nro} {_danfeDataSet.emit[0].xCpl} {_danfeDataSet.emit[0].xMun} - {_danfeDataSet.emit[0].UF}";
    }

    private void DivisaoI_BeforePrint(object sender, EventArgs e)
    {
        // "9" and "4" are the codes this class treats as contingency (see DivisaoXII and
        // DivisaoXIII); any other code hides the whole division.
        switch (_danfeDataSet.NFe[0].tpEmis)
        {
            case "9":
            case "4":
                DivisaoI.Visible = true;
                // With a protocol number the note is already authorized, so the
                // pending-authorization title is blanked while the division stays visible.
                if (!string.IsNullOrWhiteSpace(_danfeDataSet.NFe[0].nProt))
                    lblPendAutTitle.Text = string.Empty;
                break;
            default:
                DivisaoI.Visible = false;
                break;
        }
    }

    private void DivisaoIV_BeforePrint(object sender, EventArgs e)
    {
        // Counts product rows, not summed quantities: three rows with quantity 2 each give 3.
        _p_QtdTotalProd.Value = _danfeDataSet.prod.Count;
        _p_VlrTotalProd.Value = _danfeDataSet.total[0].vProd;
    }

    private void DivisaoV_BeforePrint(object sender, EventArgs e)
    {
        // Matches the subtotal by its exact description text and uses only the first match; a
        // missing row or empty value hides the band.
        var descontoRs = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto R$")?.Valor;
        if (string.IsNullOrEmpty(descontoRs))
        {
            DivisaoV.Visible = false;
            return;
        }

        _p_Desconto.Value = descontoRs.ToString();
    }

    private void DivisaoVI_BeforePrint(object sender, EventArgs e)
    {
        var valorOutrosRs = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor outros (+) R$")?.Valor;
        if (string.IsNullOrEmpty(valorOutrosRs))
        {
            DivisaoVI.Visible = false;
            return;
        }

        _p_VlrOutros.Value = valorOutrosRs.ToString();
    }

    private void DivisaoVII_BeforePrint(object sender, EventArgs e)
    {
        var freteRs = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Frete R$")?.Valor;
        if (string.IsNullOrEmpty(freteRs))
        {
            DivisaoVII.Visible = false;
            return;
        }

        _p_Frete.Value = freteRs;
    }

    private void DivisaoIbsCbs_BeforePrint(object sender, EventArgs e)
    {
        // The band is hidden only when all four IBS/CBS totals pass the IsNullOrEmpty check; one
        // filled value is enough to show it.
        if (_danfeDataSet.total[0].vBCIBSCBS.IsNullOrEmpty() && _danfeDataSet.total[0].vCBS.IsNullOrEmpty() &&
            _danfeDataSet.total[0].vIBSUF.IsNullOrEmpty() && _danfeDataSet.total[0].vIBSMun.IsNullOrEmpty())
        {
            DivisaoIbsCbs.Visible = false;
            return;
        }

        // Set explicitly so the band reappears if an earlier pass on the same report object hid
        // it.
        DivisaoIbsCbs.Visible = true;

        _p_valorBaseCalculoIbsCbs.Value = _danfeDataSet.total[0].vBCIBSCBS;
        _p_valorCbs.Value = _danfeDataSet.total[0].vCBS;
        _p_valorIbsUf.Value = _danfeDataSet.total[0].vIBSUF;
        _p_valorIbsMun.Value = _danfeDataSet.total[0].vIBSMun;
    }

    private void DivisaoVIII_BeforePrint(object sender, EventArgs e)
    {
        var tmp = 0m;
        _p_vNF.Value = _danfeDataSet.total[0].vNF;
        // Cleared first because the loop appends; without this, a second preparation pass would
        // repeat the earlier payment lines.
        _p_TipoPag.Value = null;
        _p_VlrPag.Value = null;
        // Each payment type and amount goes on its own line, so the two columns line up row by
        // row, and the amounts are summed for the change.
        for (var i = 0; i < _danfeDataSet.pag.Count; i++)
        {
            _p_TipoPag.Value += _danfeDataSet.pag[i].tPag + Environment.NewLine;
            _p_VlrPag.Value += _danfeDataSet.pag[i].vPag + Environment.NewLine;
            tmp += Convert.ToDecimal(_danfeDataSet.pag[i].vPag);
        }

        // Change is total paid minus the note value: payments of 50.00 and 30.00 against vNF 72.50
        // give 7.50; paying exactly 72.50 or less hides the change division (DivisaoIX). A
        // non-numeric vPag or vNF makes Convert.ToDecimal throw.
        tmp -= Convert.ToDecimal(_danfeDataSet.total[0].vNF);
        if (tmp > 0)
            _p_Troco.Value = tmp.ToString();
        else
            DivisaoIX.Visible = false;
    }

    private void DivisaoX_BeforePrint(object sender, EventArgs e)
    {
        _p_UrlDanfe.Value = GetUrlDanfe(_dadosDanfe, _danfeDataSet);
        _p_Chave.Value = _danfeDataSet.NFe[0].chave;
    }

    private void DivisaoXI_BeforePrint(object sender, EventArgs e)
    {
        // tpAmb "2" is the environment this class labels as homologation with no fiscal value; any
        // other value hides the division.
        if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
            _p_AmbHomol.Value = "EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL" + Environment.NewLine;
        else
            DivisaoXI.Visible = false;
    }

    private void DivisaoXII_BeforePrint(object sender, EventArgs e)
    {
        _p_QRCode.Value = _dadosDanfe.UrlAutorizacao;
        _p_InfoConsumidor.Value = GetConsumidorInfo();

        // Any value other than Consumidor is labeled as the establishment copy.
        var numeroCopia = _documentCopyType.Equals(Models.Via.Consumidor) ? "Via Consumidor" : "Via Estabelecimento";
        _p_InfosNFCe.Value =
            $"NFC-e nº {_danfeDataSet.NFe[0].nNF} Série {_danfeDataSet.NFe[0].serie} {_danfeDataSet.NFe[0].dEmi.FormatToDateTimeString()}{Environment.NewLine}{numeroCopia}";

        // With a protocol, its number and receipt time are shown and the pending label hidden;
        // without one, both protocol labels are hidden and only contingency codes keep the pending
        // label, with the contingency message.
        if (!string.IsNullOrWhiteSpace(_danfeDataSet.NFe[0].nProt))
        {
            _p_NumProt.Value = "Protocolo de autorização: " + _danfeDataSet.NFe[0].nProt;
            _p_DtHrRecebimento.Value = _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
            lblPendenteAut.Visible = false;
        }
        else
        {
            lblNumProt.Visible = false;
            lblDtHrReceb.Visible = false;

            switch (_danfeDataSet.NFe[0].tpEmis)
            {
                case "9":
                case "4":
                    // Assigns rather than appends, so each printed copy shows the message once.
                    _p_MsgFiscal.Value = "EMITIDA EM CONTINGÊNCIA";
                    break;
                default:
                    lblPendenteAut.Visible = false;
                    break;
            }
        }
    }

    private void DivisaoXIII_BeforePrint(object sender, EventArgs e)
    {
        // Pipes in the request message become line breaks before trimming, so "a|b" prints on two
        // lines.
        if (!string.IsNullOrEmpty(_dadosDanfe.Mensagem))
            _p_MsgImpressao.Value = _dadosDanfe.Mensagem.Replace("|", Environment.NewLine).Trim();
        else
            lblMsgImpress.Visible = false;

        // vTotTrib must parse as a decimal; zero or a negative total hides the tax-information
        // line.
        if (Convert.ToDecimal(_danfeDataSet.total[0].vTotTrib) > 0)
            _p_LeiDilma.Value = "Informação dos Tributos Totais Incidentes (Lei Federal 12.741 /2012). R$ " +
                                _danfeDataSet.total[0].vTotTrib;
        else
            lblLeiDilma.Visible = false;

        // For contingency codes the first infAd row's justification and contingency date/time are
        // printed together.
        if (_danfeDataSet.NFe[0].tpEmis.Equals("9") || _danfeDataSet.NFe[0].tpEmis.Equals("4"))
            _p_InfoComplement.Value = _danfeDataSet.infAd[0].xJust + ", na data " + _danfeDataSet.infAd[0].dhCont +
                                      Environment.NewLine;
        else
            lblInfoCompl.Visible = false;
    }

    private void ImgLogo_BeforePrint(object sender, EventArgs e)
    {
        SetBitmap(_dadosDanfe, imgLogo);
    }

    private void NFCeEcologica_StartPage(object sender, EventArgs e)
    {
        InitializeParameters();
    }

    private void PageFooter_BeforePrint(object sender, EventArgs e)
    {
        // Only hides the footer; it never sets it visible again.
        if (!_dadosDanfe.ImprimeRodape) PageFooter.Visible = false;
    }

    #endregion

    #region Metodos Auxiliares

    public void SetDocumentCopyType(Models.Via documentCopyType)
    {
        _documentCopyType = documentCopyType;
    }

    /// <summary>
    /// A non-empty "entrega" tag in the XML makes delivery details replace the consumer details in
    /// the same field.
    /// </summary>
    private string GetConsumidorInfo()
    {
        var conteudoEntrega = GetConteudoTag(_dadosDanfe.Xml, "entrega");
        return conteudoEntrega.Length > 0 ? GetInfoEntrega(conteudoEntrega) : GetInfoConsumidor(_danfeDataSet);
    }

    /// <summary>
    /// Names must match the report template's parameters; FastReport returns null for an unknown
    /// name, and the handler that later writes to that field would then throw. The IBS/CBS base
    /// field is looked up as "p_valorBaseIbsCbs", not by its field name.
    /// </summary>
    private void InitializeParameters()
    {
        _p_InfosEmit = Report.GetParameterByName("p_InfosEmit");
        _p_EnderecoEmit = Report.GetParameterByName("p_EnderecoEmit");

        _p_cProd = Report.GetParameterByName("p_cProd");
        _p_xProd = Report.GetParameterByName("p_xProd");
        _p_qTrib = Report.GetParameterByName("p_qTrib");
        _p_VlUnitProd = Report.GetParameterByName("p_VlUnitProd");
        _p_vTotal = Report.GetParameterByName("p_vTotal");

        _p_QtdTotalProd = Report.GetParameterByName("p_QtdTotalProd");
        _p_VlrTotalProd = Report.GetParameterByName("p_VlrTotalProd");

        _p_Desconto = Report.GetParameterByName("p_Desconto");
        _p_VlrOutros = Report.GetParameterByName("p_VlrOutros");
        _p_Frete = Report.GetParameterByName("p_Frete");
        _p_vNF = Report.GetParameterByName("p_vNF");

        _p_FormaPag = Report.GetParameterByName("p_FormaPag");
        _p_TipoPag = Report.GetParameterByName("p_TipoPag");
        _p_VlrPag = Report.GetParameterByName("p_VlrPag");
        _p_Troco = Report.GetParameterByName("p_Troco");

        _p_UrlDanfe = Report.GetParameterByName("p_UrlDanfe");
        _p_Chave = Report.GetParameterByName("p_Chave");
        _p_AmbHomol = Report.GetParameterByName("p_AmbHomol");
        _p_InfoConsumidor = Report.GetParameterByName("p_InfoConsumidor");

        _p_InfosNFCe = Report.GetParameterByName("p_InfosNFCe");
        _p_MsgFiscal = Report.GetParameterByName("p_MsgFiscal");
        _p_NumProt = Report.GetParameterByName("p_NumProt");
        _p_DtHrRecebimento = Report.GetParameterByName("p_DtHrRecebimento");

        _p_MsgImpressao = Report.GetParameterByName("p_MsgImpressao");
        _p_LeiDilma = Report.GetParameterByName("p_LeiDilma");

        _p_InfoComplement = Report.GetParameterByName("p_InfoComplement");

        _p_QRCode = Report.GetParameterByName("p_QRCode");

        _p_valorBaseCalculoIbsCbs = Report.GetParameterByName("p_valorBaseIbsCbs");
        _p_valorCbs = Report.GetParameterByName("p_valorCbs");
        _p_valorIbsUf = Report.GetParameterByName("p_valorIbsUf");
        _p_valorIbsMun = Report.GetParameterByName("p_valorIbsMun");
    }

    #endregion
}
