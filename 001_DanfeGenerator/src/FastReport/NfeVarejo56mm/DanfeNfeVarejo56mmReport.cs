/*
 * Fills the 56 mm NFC-e report layout from a DanfeDataSet and DadosDanfe through FastReport
 * events. StartPage first loads every Parameter field by name, and each band's BeforePrint handler
 * then writes into those shared fields or hides its band. Whether a band shows depends on the
 * emission type, environment, Formato, payments and optional totals. Table1 is built by hand,
 * printing two or three rows per product. SetDocumentCopyType has to be called before the report
 * is prepared, because DivisaoVI reads the copy type while printing.
 */
using DanfeGenerator.Common;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;
using DanfeGenerator.Models.Datasource;
using FastReport;
using MidaZa.Domain.Extensions;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Parameter = FastReport.Data.Parameter;

namespace DanfeGenerator.FastReport.NfeVarejo56mm;
internal class DanfeNfeVarejo56MmReport : global::FastReport.DanfeNfeVarejo56Mm
{
    private readonly DadosDanfe _dadosDanfe;
    private readonly DanfeDataSet _danfeDataSet;
    private readonly Formato _formato;
    /// <summary>
    /// Stays at the enum default until SetDocumentCopyType is called.
    /// </summary>
    private Via _documentCopyType;

    /// <summary>
    /// These are null until InitializeParameters runs, so every band handler depends on StartPage
    /// having fired first.
    /// </summary>
    private Parameter _p_AmbHomol;
    private Parameter _p_Chave;
    private Parameter _p_CNPJxNome;
    private Parameter _p_Consumidor;
    private Parameter _p_cProd;
    private Parameter _p_Desconto;
    private Parameter _p_detPagtPag;
    private Parameter _p_DtRecebimento;
    private Parameter _p_Endereco;
    private Parameter _p_InfoCompl;
    private Parameter _p_LeiDilma;
    private Parameter _p_MsgDestConsumidor;
    private Parameter _p_MsgFiscal;
    private Parameter _p_NumProt;
    private Parameter _p_NumSerieNF;
    private Parameter _p_prodDesc;
    private Parameter _p_QRCode;
    private Parameter _p_QtdeItens;
    private Parameter _p_qTrib;
    private Parameter _p_Troco;
    private Parameter _p_UrlDanfe;
    private Parameter _p_VlrFrete;
    private Parameter _p_VlrNF;
    private Parameter _p_VlrOutros;
    private Parameter _p_VlrTotal;
    private Parameter _p_VlrUnit;
    private Parameter _p_vPag;
    private Parameter _p_vTotal;
    private Parameter _p_xProd;
    private Parameter _p_valorBaseCalculoIbsCbs;
    private Parameter _p_valorCbs;
    private Parameter _p_valorIbsUf;
    private Parameter _p_valorIbsMun;

    /// <summary>
    /// Loads the logo only when bytes exist. The issuer line reads "CNPJ: &lt;CNPJ&gt;
    /// &lt;name&gt;", and the address reads "&lt;street&gt;, &lt;number&gt; &lt;complement&gt;",
    /// for example "Rua A, 10 Sala 2".
    /// </summary>
    private void DivisaoI_BeforePrint(object sender, EventArgs e)
    {
        if (_dadosDanfe.LogoBinary is not null && _dadosDanfe.LogoBinary.Length > 0)
        {
            var logoBinary = new MemoryStream(_dadosDanfe.LogoBinary);
            logoNFCe.Image = new System.Drawing.Bitmap(logoBinary);
        }

        _p_CNPJxNome.Value = "CNPJ: " + _danfeDataSet.emit[0].CNPJ + " " + _danfeDataSet.emit[0].xNome;

        _p_Endereco.Value = $"{_danfeDataSet.emit[0].xLgr}, {_danfeDataSet.emit[0].nro} {_danfeDataSet.emit[0].xCpl}";
    }

    private void DivisaoII_BeforePrint(object sender, EventArgs e)
    {
        // The band is shown only for emission types "9" and "4". With any other type the handler
        // hides it and returns early, leaving the label untouched.
        var tpEmis = _danfeDataSet.NFe[0].tpEmis;

        if (!(tpEmis == "9" || tpEmis == "4"))
        {
            DivisaoII.Visible = false;
            return;
        }

        DivisaoII.Visible = true;

        // Once a protocol number exists, the pending-authorization label is blanked while the band
        // itself stays visible.
        if (!string.IsNullOrWhiteSpace(_danfeDataSet.NFe[0].nProt))
        {
            lblPendenteAut.Text = string.Empty;
        }
    }

    private void DivisaoIII_BeforePrint(object sender, EventArgs e)
    {
        // The Resumido format drops this band; every other Formato keeps it.
        DivisaoIII.Visible = !_formato.Equals(Formato.Resumido);
    }

    private void DivisaoInfoAdcII_BeforePrint(object sender, EventArgs e)
    {
        // The band's visibility changes only when there is a message; an empty or blank message
        // leaves the band as the layout defines it.
        if (!string.IsNullOrEmpty(_dadosDanfe.ImpDestConsumidor) && !string.IsNullOrWhiteSpace(_dadosDanfe.ImpDestConsumidor))
        {
            DivisaoInfoAdcII.Visible = true;
            _p_MsgDestConsumidor.Value = _dadosDanfe.ImpDestConsumidor;
        }
    }

    private void DivisaoIV_BeforePrint(object sender, EventArgs e)
    {
        DivisaoIV.Visible = !_formato.Equals(Formato.Resumido);
    }

    private void DivisaoIX_BeforePrint(object sender, EventArgs e)
    {
        // tpAmb "2" adds the homologation notice with a trailing line break; any other value hides
        // the notice label. The QR code value is set in both cases.
        if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
        {
            _p_AmbHomol.Value = "EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL" + Environment.NewLine;
        }
        else
        {
            lblAmbHomol.Visible = false;
        }

        _p_QRCode.Value = _dadosDanfe.UrlAutorizacao;
    }

    private void DivisaoV_BeforePrint(object sender, EventArgs e)
    {
        // The item count is the number of prod rows. Discount and other charges are looked up by
        // exact Descricao text, and become null when no subtotal has that text.
        _p_QtdeItens.Value = _danfeDataSet.prod.Count;
        _p_VlrTotal.Value = _danfeDataSet.total[0].vProd;
        _p_Desconto.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto R$")?.Valor;
        _p_VlrOutros.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor outros (+) R$")?.Valor;
    }

    private void DivisaoVI_BeforePrint(object sender, EventArgs e)
    {
        // Builds the consumer-copy header. For example, number 123 in series 1 gives "NFC-e nº 123
        // Série 1 <date> Via Consumidor". Any copy type other than Via.Consumidor is labelled "
        // Via Estabelecimento".
        _p_UrlDanfe.Value = UtilDanfeGenerator.GetUrlDanfe(_dadosDanfe, _danfeDataSet);
        _p_Consumidor.Value = GetConsumidorInfo();
        _p_Chave.Value = _danfeDataSet.NFe[0].chave;
        _p_NumSerieNF.Value = $"NFC-e nº {_danfeDataSet.NFe[0].nNF} Série {_danfeDataSet.NFe[0].serie} {_danfeDataSet.NFe[0].dEmi.FormatToDateTimeString()}";
        _p_NumSerieNF.Value += _documentCopyType.Equals(Via.Consumidor) ? " Via Consumidor" : " Via Estabelecimento";
    }

    private void DivisaoVII_BeforePrint(object sender, EventArgs e)
    {
        // The contingency message prints only for emission type "9" or "4" when there is still no
        // protocol number; in every other case the band is hidden.
        var tpEmis = _danfeDataSet.NFe[0].tpEmis;

        if (!(tpEmis == "9" || tpEmis == "4"))
        {
            DivisaoVII.Visible = false;
            return;
        }

        if (!string.IsNullOrWhiteSpace(_danfeDataSet.NFe[0].nProt))
        {
            DivisaoVII.Visible = false;
            return;
        }

        // Assigned rather than appended, so each printed copy shows the message once.
        _p_MsgFiscal.Value = "EMITIDA EM CONTINGÊNCIA";
        lblMsgFiscal.Visible = true;
    }

    private void DivisaoVIII_BeforePrint(object sender, EventArgs e)
    {
        // The protocol text is always built, even when nProt is empty.
        _p_NumProt.Value = "Protocolo de autorização: " + _danfeDataSet.NFe[0].nProt;
        _p_DtRecebimento.Value = _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
    }

    private void DivisaoX_BeforePrint(object sender, EventArgs e)
    {
        // Hides the freight band when the "Frete R$" subtotal is absent or empty.
        var frete = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Frete R$")?.Valor;

        if (string.IsNullOrEmpty(frete))
        {
            DivisaoX.Visible = false;
            return;
        }

        _p_VlrFrete.Value = frete;
    }

    private void DivisaoXI_BeforePrint(object sender, EventArgs e)
    {
        // Change is the sum of all payments minus the invoice total. For example, payments of 50
        // and 30 against a vNF of 70 give 10, so the change band shows 10. When payments equal or
        // fall short of the total, DivisaoXII is hidden instead.
        decimal vTroco = default;

        // The accumulators are reset to null before the loop so each print starts from empty.
        // Otherwise += would keep appending to the text from an earlier print.
        _p_detPagtPag.Value = null;
        _p_vPag.Value = null;
        _p_VlrNF.Value = _danfeDataSet.total[0].vNF;

        for (int i = 0; i < _danfeDataSet.pag.Count; i++)
        {
            // Each payment adds one line to both columns, so descriptions and amounts line up row
            // by row.
            _p_detPagtPag.Value += _danfeDataSet.pag[i].tPag + Environment.NewLine;
            _p_vPag.Value += _danfeDataSet.pag[i].vPag + Environment.NewLine;
            // Convert.ToDecimal parses vPag with the current culture, which the constructor sets.
            vTroco += Convert.ToDecimal(_danfeDataSet.pag[i].vPag);
        }
        vTroco -= Convert.ToDecimal(_danfeDataSet.total[0].vNF);
        if (vTroco > 0)
        {
            _p_Troco.Value = vTroco.ToString();
        }
        else
        {
            DivisaoXII.Visible = false;
        }
    }

    private void DivisaoXIII_BeforePrint(object sender, EventArgs e)
    {
        // The federal tax-total sentence is written only when vTotTrib parses to more than zero.
        // The additional information text is copied in every case.
        if (Convert.ToDecimal(_danfeDataSet.total[0].vTotTrib) > 0)
        {
            _p_LeiDilma.Value = "Informação dos Tributos Totais Incidentes (Lei Federal 12.741 /2012). R$ " + _danfeDataSet.total[0].vTotTrib;
        }
        _p_InfoCompl.Value = _danfeDataSet.infAd[0].infCpl;
    }

    private string GetConsumidorInfo()
    {
        // When the XML has a non-empty "entrega" tag, the delivery details replace the consumer
        // details.
        var entregaXml = UtilDanfeGenerator.GetConteudoTag(_dadosDanfe.Xml, "entrega");

        return entregaXml.Length > 0
            ? NFCeCommon.GetInfoEntrega(entregaXml)
            : NFCeCommon.GetInfoConsumidor(_danfeDataSet);
    }

    private void ImgRodape_BeforePrint(object sender, EventArgs e)
    {
        UtilDanfeGenerator.SetBitmap(_dadosDanfe, imgRodape);
    }

    /// <summary>
    /// Looks up each report parameter by its name in the layout. The base-value field reads the
    /// layout parameter "p_valorBaseIbsCbs", whose name differs from the field's.
    /// </summary>
    private void InitializeParameters()
    {
        _p_CNPJxNome = Report.GetParameterByName("p_CNPJxNome");
        _p_Endereco = Report.GetParameterByName("p_Endereco");
        _p_cProd = Report.GetParameterByName("p_cProd");
        _p_xProd = Report.GetParameterByName("p_xProd");
        _p_qTrib = Report.GetParameterByName("p_qTrib");
        _p_VlrUnit = Report.GetParameterByName("p_VlrUnit");
        _p_vTotal = Report.GetParameterByName("p_vTotal");
        _p_QtdeItens = Report.GetParameterByName("p_QtdeItens");
        _p_VlrNF = Report.GetParameterByName("p_VlrNF");
        _p_UrlDanfe = Report.GetParameterByName("p_UrlDanfe");
        _p_Chave = Report.GetParameterByName("p_Chave");
        _p_Consumidor = Report.GetParameterByName("p_Consumidor");
        _p_NumSerieNF = Report.GetParameterByName("p_NumSerieNF");
        _p_MsgFiscal = Report.GetParameterByName("p_MsgFiscal");
        _p_NumProt = Report.GetParameterByName("p_NumProt");
        _p_DtRecebimento = Report.GetParameterByName("p_DtRecebimento");
        _p_AmbHomol = Report.GetParameterByName("p_AmbHomol");
        _p_QRCode = Report.GetParameterByName("p_QRCode");
        _p_LeiDilma = Report.GetParameterByName("p_LeiDilma");
        _p_InfoCompl = Report.GetParameterByName("p_InfoCompl");
        _p_VlrTotal = Report.GetParameterByName("p_VlrTotal");
        _p_Desconto = Report.GetParameterByName("p_Desconto");
        _p_VlrOutros = Report.GetParameterByName("p_VlrOutros");
        _p_VlrFrete = Report.GetParameterByName("p_VlrFrete");
        _p_detPagtPag = Report.GetParameterByName("p_detPagtPag");
        _p_vPag = Report.GetParameterByName("p_vPag");
        _p_Troco = Report.GetParameterByName("p_Troco");
        _p_MsgDestConsumidor = Report.GetParameterByName("p_MsgDestConsumidor");
        _p_prodDesc = Report.GetParameterByName("p_prodDesc");
        _p_valorBaseCalculoIbsCbs = Report.GetParameterByName("p_valorBaseIbsCbs");
        _p_valorCbs = Report.GetParameterByName("p_valorCbs");
        _p_valorIbsUf = Report.GetParameterByName("p_valorIbsUf");
        _p_valorIbsMun = Report.GetParameterByName("p_valorIbsMun");
    }

    private void LogoNFCe_BeforePrint(object sender, EventArgs e)
    {
        UtilDanfeGenerator.SetBitmap(_dadosDanfe, logoNFCe);
    }

    /// <summary>
    /// Runs at each page start, so the fields are reloaded before that page's bands print.
    /// </summary>
    private void NFCe56mm_StartPage(object sender, EventArgs e)
    {
        InitializeParameters();
    }

    private void PageFooter_BeforePrint(object sender, EventArgs e)
    {
        // The footer is hidden only when ImprimeRodape is false; otherwise the layout's own
        // visibility stands.
        if (!_dadosDanfe.ImprimeRodape)
        {
            PageFooter.Visible = false;
        }
    }

    private void DivisaoIbsCbs_BeforePrint(object sender, EventArgs e)
    {
        // The band is hidden only when all four IBS/CBS totals are empty. If any one is present,
        // all four are shown, including any empty ones.
        bool isValorCbsIbs = _danfeDataSet.total[0].vBCIBSCBS.IsNullOrEmpty()
            && _danfeDataSet.total[0].vCBS.IsNullOrEmpty()
            && _danfeDataSet.total[0].vIBSUF.IsNullOrEmpty()
            && _danfeDataSet.total[0].vIBSMun.IsNullOrEmpty();

        if (isValorCbsIbs)
        {
            DivisaoIbsCbs.Visible = false;
        }
        else
        {
            DivisaoIbsCbs.Visible = true;
            _p_valorBaseCalculoIbsCbs.Value = _danfeDataSet.total[0].vBCIBSCBS;
            _p_valorCbs.Value = _danfeDataSet.total[0].vCBS;
            _p_valorIbsUf.Value = _danfeDataSet.total[0].vIBSUF;
            _p_valorIbsMun.Value = _danfeDataSet.total[0].vIBSMun;
        }
    }

    /// <summary>
    /// For each product, the handler sets the row parameters and then prints rows 0 and 1, calling
    /// PrintColumns after each PrintRow. Row 2, which holds the item values, is added only when
    /// GerarValoresItens is set. Three products with the flag on give nine rows; with it off, they
    /// give six.
    /// </summary>
    private void Table1_ManualBuild(object sender, EventArgs e)
    {
        for (int i = 0; i < _danfeDataSet.prod.Count; i++)
        {
            _p_cProd.Value = _danfeDataSet.prod[i].cProd;
            _p_xProd.Value = _danfeDataSet.prod[i].xProd;
            // The quantity is printed together with its taxable unit, for example "2 UN" after
            // FormatQuantity.
            _p_qTrib.Value = _danfeDataSet.prod[i].qTrib.FormatQuantity() + " " + _danfeDataSet.prod[i].uTrib;
            _p_VlrUnit.Value = _danfeDataSet.prod[i].vUnit;
            _p_vTotal.Value = _danfeDataSet.prod[i].vTotal;
            _p_prodDesc.Value = _danfeDataSet.prod[i].vDesc;

            Table1.PrintRow(0);
            Table1.PrintColumns();
            Table1.PrintRow(1);
            Table1.PrintColumns();

            if (_dadosDanfe.GerarValoresItens)
            {
                Table1.PrintRow(2);
                Table1.PrintColumns();
            }
        }
    }

    public DanfeNfeVarejo56MmReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe, Formato formato)
    {
        // DefaultThreadCurrentCulture sets the default culture for new threads in the whole
        // application domain, not just this report. The decimal conversions in the handlers depend
        // on it.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
        _dadosDanfe = dadosDanfe;
        _danfeDataSet = danfeDataSet;
        _formato = formato;

        // Wires each handler to its layout object. Without a subscription here, the band prints
        // with its layout defaults.
        NFCe56mm.StartPage += NFCe56mm_StartPage;

        DivisaoI.BeforePrint += DivisaoI_BeforePrint;
        DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
        DivisaoII.BeforePrint += DivisaoII_BeforePrint;
        DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
        DivisaoV.BeforePrint += DivisaoV_BeforePrint;
        DivisaoVI.BeforePrint += DivisaoVI_BeforePrint;
        DivisaoVII.BeforePrint += DivisaoVII_BeforePrint;
        DivisaoVIII.BeforePrint += DivisaoVIII_BeforePrint;
        DivisaoIX.BeforePrint += DivisaoIX_BeforePrint;
        DivisaoX.BeforePrint += DivisaoX_BeforePrint;
        DivisaoIbsCbs.BeforePrint += DivisaoIbsCbs_BeforePrint;
        DivisaoXI.BeforePrint += DivisaoXI_BeforePrint;
        DivisaoXIII.BeforePrint += DivisaoXIII_BeforePrint;
        DivisaoInfoAdcII.BeforePrint += DivisaoInfoAdcII_BeforePrint;
        PageFooter.BeforePrint += PageFooter_BeforePrint;

        // ManualBuild makes Table1 print only the rows emitted in Table1_ManualBuild.
        Table1.ManualBuild += Table1_ManualBuild;
        imgRodape.BeforePrint += ImgRodape_BeforePrint;
        logoNFCe.BeforePrint += LogoNFCe_BeforePrint;
    }

    /// <summary>
    /// Must be called before the report is prepared, because DivisaoVI_BeforePrint reads the value
    /// while printing.
    /// </summary>
    public void SetDocumentCopyType(Via documentCopyType)
    {
        _documentCopyType = documentCopyType;
    }
}
