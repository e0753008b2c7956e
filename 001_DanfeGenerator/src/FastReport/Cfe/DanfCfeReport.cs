/*
 * Fills a FastReport CFe-SAT receipt template from a DanfeDataSet and the caller's DadosDanfe,
 * using band events rather than data binding. The constructor stores the inputs and wires one
 * handler per band, plus the page start, the item table's manual build, the logo and the footer.
 * Page_StartPage fetches every report parameter by name into the private fields, and most band
 * handlers then write values into those fields. Those handlers therefore rely on StartPage having
 * fired first. Handlers read the first row of the NFe, emit, dest, total and infAd tables and hide
 * their band when the data for it is absent, zero or excluded by the Resumido format.
 * Table1_ManualBuild emits one table row per product.
 */
using System;
using System.Globalization;
using System.IO;
using DanfeGenerator.Extensions;
using System.Drawing;
using System.Linq;
using DanfeGenerator.Models;
using FastReport;

namespace DanfeGenerator.FastReport.Cfe
{
    public class DanfCfeReport : global::FastReport.DanfeCfe
    {
        /// <summary>
        /// Caller options read by the handlers: barcode and footer switches, logo bytes, QR URL,
        /// app name and the consumer message.
        /// </summary>
        private readonly DadosDanfe _dadosDanfe;
        /// <summary>
        /// Parsed document tables; handlers index row 0 of NFe, emit, dest, total and infAd, so
        /// each needs at least one row.
        /// </summary>
        private readonly DanfeDataSet _danfeDataSet;
        /// <summary>
        /// Resumido hides the item list bands (DivisaoIIpartIV and the product table band).
        /// </summary>
        private readonly Models.Formato _formato;

        public DanfCfeReport(DanfeDataSet danfeDataSet,DadosDanfe dadosDanfe,Models.Formato formato)
        {
            // DefaultThreadCurrentCulture is a static, process-wide default, so constructing any
            // instance changes it for every thread that has no culture of its own.
            CultureInfo.DefaultThreadCurrentCulture = Extensions.CultureInfoExtensions.GetCultureInfo();

            _danfeDataSet = danfeDataSet;
            _dadosDanfe = dadosDanfe;
            _formato = formato;

            // InitializeParameters is called only from this handler, so the parameter fields stay
            // null until the page starts; every band handler below depends on this order.
            Page.StartPage += Page_StartPage;
            DivisaoI.BeforePrint += DivisaoI_BeforePrint;
            DivisaoIIpartI.BeforePrint += DivisaoIIpartI_BeforePrint;
            DivisaoIIpartII.BeforePrint += DivisaoIIpartII_BeforePrint;
            DivisaoIIpartIII.BeforePrint += DivisaoIIpartIII_BeforePrint;
            DivisaoIIpartIV.BeforePrint += DivisaoIIpartIV_BeforePrint;
            DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
            DivisaoIVpartI.BeforePrint += DivisaoIVpartI_BeforePrint;
            DivisaoIVpartII.BeforePrint += DivisaoIVpartII_BeforePrint;
            DivisaoIVpartIII.BeforePrint += DivisaoIVpartIII_BeforePrint;
            DivisaoIVpartIV.BeforePrint += DivisaoIVpartIV_BeforePrint;
            DivisaoVpartI.BeforePrint += DivisaoVpartI_BeforePrint;
            DivisaoVI.BeforePrint += DivisaoVI_BeforePrint;
            DivisaoVII.BeforePrint += DivisaoVII_BeforePrint;
            DivisaoVIII.BeforePrint += DivisaoVIII_BeforePrint;
            DivisaoIX.BeforePrint += DivisaoIX_BeforePrint;
            DivisaoRodapeInf.BeforePrint += DivisaoRodapeInf_BeforePrint;
            DivisaoCodBarras.BeforePrint += DivisaoCodBarras_BeforePrint;
            DivisaoQRCode.BeforePrint += DivisaoQRCode_BeforePrint;
            DivisaoQRCodeMsg.BeforePrint += DivisaoQRCodeMsg_BeforePrint;
            Table1.ManualBuild += Table1_ManualBuild;
            imgLogo.BeforePrint += ImgLogo_BeforePrint;
            PageFooter1.BeforePrint += PageFooter1_BeforePrint;
        }

        #region Parameters

        /// <summary>
        /// Handles to report parameters, resolved by name in InitializeParameters; the template's
        /// text objects show whatever Value each handler assigns.
        /// </summary>
        private global::FastReport.Data.Parameter _p_prodDesc,
        _p_prodDescValue,
        _p_totDescAcrItem,
        _p_subtotDesc,
        _p_subtotValue,
        _p_methodOfPayment,
        _p_footerDateHour,
        _p_MsgQRCode,
        _p_emitCNPJ,
        _p_totBrutoItensValue,
        _p_chaveConsulta,
        _p_prodBrutValue,
        _p_totValue,
        _p_totTribValue,
        _p_entregaDesc,
        _p_numCupDesc,
        _p_idConsumidor,
        _p_NomeConsumidor,
        _p_EmitFantasia,
        _p_EmitNome,
        _p_EmitEndereco,
        _p_EmitIE,
        _p_EmitIM,
        _p_NumItem,
        _p_CodProd,
        _p_DescProd,
        _p_QtdProd,
        _p_UnidProd,
        _p_VlrUnidProd,
        _p_VlrItemProd,
        _p_VlrMP,
        _p_ObsFiscal,
        _p_NomeDest,
        _p_InfoCompl,
        _p_NumSerieSAT,
        _p_Barcode,
        _p_QRCode,
        _p_MsgDestConsumidor;

        #endregion

        #region Events

        private void DivisaoCodBarras_BeforePrint(object sender, EventArgs e)
        {
            // Hiding the band leaves the barcode parameter unset.
            if (_dadosDanfe.OcultarCodigoDeBarras)
            {
                DivisaoCodBarras.Visible = false;
            }
            else
            {
                // Spaces are stripped so the barcode encodes only the key's characters, for
                // example "12 34" becomes "1234".
                _p_Barcode.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
            }
        }

        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            _p_EmitFantasia.Value = _danfeDataSet.emit[0].xFant;
            _p_EmitNome.Value = _danfeDataSet.emit[0].xNome;
            // The parts are joined with single spaces whether or not they are empty, so an empty
            // xCpl leaves two adjacent spaces in the address.
            _p_EmitEndereco.Value = _danfeDataSet.emit[0].xLgr + ", " + _danfeDataSet.emit[0].nro + " " + _danfeDataSet.emit[0].xCpl + " " + _danfeDataSet.emit[0].xBairro + " " + _danfeDataSet.emit[0].xMun + " " + _danfeDataSet.emit[0].CEP;
            _p_emitCNPJ.Value = _danfeDataSet.emit[0].CNPJ.FormatCNPJ();
            _p_EmitIE.Value = _danfeDataSet.emit[0].IE;
            _p_EmitIM.Value = _danfeDataSet.emit[0].IM;
        }

        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {
            for (int i = 0; i < _danfeDataSet.prod.Count; i++)
            {
                _p_prodDesc.Value = _danfeDataSet.prod[i].sDescricao;
                _p_prodDescValue.Value = _danfeDataSet.prod[i].vValor;
            }
        }

        private void DivisaoIIpartI_BeforePrint(object sender, EventArgs e)
        {
            var extrStr = string.Empty;

            // Environment "2" prints a fixed run of zeros instead of the note number, "1" prints
            // nNF, and any other value leaves the number blank, e.g. "Extrato 000000" followed by
            // the SAT title on a new line.
            switch (_danfeDataSet.NFe[0].tpAmb)
            {
                case "2":
                    extrStr = "000000";
                    break;
                case "1":
                    extrStr = _danfeDataSet.NFe[0].nNF;
                    break;
            }

            _p_numCupDesc.Value = "Extrato " + extrStr + " " + Environment.NewLine + " CUPOM FISCAL ELETRÔNICO - SAT";
        }

        private void DivisaoIIpartII_BeforePrint(object sender, EventArgs e)
        {
            var tpAmb = _danfeDataSet.NFe[0].tpAmb;

            // Only the two known values change the band; any other tpAmb keeps the visibility set
            // in the template.
            switch (tpAmb)
            {
                case "2":
                    DivisaoIIpartII.Visible = true;
                    break;
                case "1":
                    DivisaoIIpartII.Visible = false;
                    break;
            }
        }

        private void DivisaoIIpartIII_BeforePrint(object sender, EventArgs e)
        {
            // The consumer id comes from the CPF field only.
            _p_idConsumidor.Value = _danfeDataSet.dest[0].CPF;
            _p_NomeConsumidor.Value = _danfeDataSet.dest[0].xNome;
        }

        private void DivisaoIIpartIV_BeforePrint(object sender, EventArgs e)
        {
            if(_formato.Equals(Models.Formato.Resumido))
                DivisaoIIpartIV.Visible = false;
        }

        private void DivisaoIVpartI_BeforePrint(object sender, EventArgs e)
        {
            // The subtotal rows are matched by their exact description text; a missing row gives
            // null.
            var totBrutoItens = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Total Bruto de Itens")?.Valor;
            // A missing or empty value, or one that parses to zero, hides the band; decimal.Parse
            // uses the current culture and throws on text it cannot read.
            var isTotBruContains = !string.IsNullOrEmpty(totBrutoItens) && decimal.Parse(totBrutoItens) != decimal.Zero;


            if (isTotBruContains)
            {
                _p_totBrutoItensValue.Value = totBrutoItens;
            }
            else
            {
                DivisaoIVpartI.Visible = false;
            }
        }

        private void DivisaoIVpartII_BeforePrint(object sender, EventArgs e)
        {
            var totDescAcrItem =
                _danfeDataSet.SubTotais.FirstOrDefault(x =>
                    x.Descricao == "Total de descontos/acréscimos sobre item")?.Valor;
            var isTotDescAcrItem = !string.IsNullOrEmpty(totDescAcrItem);

            // Spaces are removed before parsing, and the stripped text is also what gets printed.
            if (isTotDescAcrItem) totDescAcrItem = totDescAcrItem.Replace(" ", string.Empty);

            if (isTotDescAcrItem && decimal.Parse(totDescAcrItem) != decimal.Zero)
            {
                _p_totDescAcrItem.Value = totDescAcrItem;
            }
            else
            {
                DivisaoIVpartII.Visible = false;
            }
        }

        private void DivisaoIVpartIII_BeforePrint(object sender, EventArgs e)
        {
            // Takes the first row carrying either the discount or the surcharge title, so the band
            // shows whichever comes first and never both.
            var descTitle = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto sobre subtotal" || x.Descricao == "Acréscimo sobre subtotal")?.Descricao;

            if (!string.IsNullOrEmpty(descTitle))
            {
                // The value is looked up again by the chosen title, which returns that same first
                // matching row.
                var descVlr = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == descTitle)?.Valor;
                _p_subtotDesc.Value = descTitle;
                _p_subtotValue.Value = descVlr;
            }
            else
            {
                DivisaoIVpartIII.Visible = false;
            }
        }

        private void DivisaoIVpartIV_BeforePrint(object sender, EventArgs e)
        {
            _p_totValue.Value = _danfeDataSet.total[0].vNF;
        }

        private void DivisaoIX_BeforePrint(object sender, EventArgs e)
        {
            // The band is only ever made visible here; with blank text it keeps the visibility set
            // in the template.
            if (!string.IsNullOrEmpty(_dadosDanfe.ImpDestConsumidor) && !string.IsNullOrWhiteSpace(_dadosDanfe.ImpDestConsumidor))
            {
                DivisaoIX.Visible = true;

                _p_MsgDestConsumidor.Value = _dadosDanfe.ImpDestConsumidor;
            }
        }

        private void DivisaoQRCode_BeforePrint(object sender, EventArgs e)
        {
            // The QR code encodes the authorization URL passed in by the caller, not a value from
            // the data set.
            _p_QRCode.Value = _dadosDanfe.UrlAutorizacao;
        }

        private void DivisaoQRCodeMsg_BeforePrint(object sender, EventArgs e)
        {
            // Without an app name the band keeps its template visibility and the message stays
            // unset.
            if (!string.IsNullOrEmpty(_dadosDanfe.NomeAppMobileUF))
            {
                DivisaoQRCodeMsg.Visible = true;
                _p_MsgQRCode.Value = "Consulte o QR Code pelo aplicativo \"" + _dadosDanfe.NomeAppMobileUF +
                                      "\", disponível na AppStore (Apple) e PlayStore (Android)";
            }
        }

        private void DivisaoRodapeInf_BeforePrint(object sender, EventArgs e)
        {
            _p_NumSerieSAT.Value = _danfeDataSet.NFe[0].nSerieSAT;
            _p_footerDateHour.Value = _danfeDataSet.NFe[0].dEmi;
            _p_chaveConsulta.Value = _danfeDataSet.NFe[0].chave;
        }

        private void DivisaoVI_BeforePrint(object sender, System.EventArgs e)
        {
            // The null-conditional covers a null first row; an empty infAdFisco hides the band.
            var infAdFisco = _danfeDataSet.infAd[0]?.infAdFisco;
            if (!string.IsNullOrEmpty(infAdFisco))
            {
                _p_ObsFiscal.Value = _danfeDataSet.infAd[0].infAdFisco;
            }
            else
            {
                DivisaoVI.Visible = false;
            }
        }

        private void DivisaoVII_BeforePrint(object sender, System.EventArgs e)
        {
            // The recipient name is printed only together with a delivery text; without one the
            // whole band is hidden.
            var entrega = _danfeDataSet.infAd[0].entrega;

            if (!string.IsNullOrEmpty(entrega))
            {
                _p_entregaDesc.Value = entrega;
                _p_NomeDest.Value = _danfeDataSet.dest[0].xNome;
            }
            else
            {
                DivisaoVII.Visible = false;
            }
        }

        private void DivisaoVIII_BeforePrint(object sender, EventArgs e)
        {
            _p_InfoCompl.Value = _danfeDataSet.infAd[0].infCpl;
            _p_totTribValue.Value = _danfeDataSet.total[0].vTotTrib;
        }

        private void DivisaoVpartI_BeforePrint(object sender, EventArgs e)
        {
            // Builds newline-separated columns of payment types and amounts, one line per pag row
            // in the same order, e.g. two payments give "tPag1\ntPag2\n" and "vPag1\nvPag2\n".
            for (int i = 0; i < _danfeDataSet.pag.Count; i++)
            {
                // Each line is appended to the parameter's existing Value, which starts as
                // whatever the parameter held before the loop.
                _p_methodOfPayment.Value = _p_methodOfPayment.Value + _danfeDataSet.pag[i].tPag + "\n";
                _p_VlrMP.Value = _p_VlrMP.Value + _danfeDataSet.pag[i].vPag + "\n";
            }
        }

        private void ImgLogo_BeforePrint(object sender, System.EventArgs e)
        {
            // A null or empty logo keeps the template's image.
            if (_dadosDanfe.LogoBinary != null && _dadosDanfe.LogoBinary.Length != 0)
            {
                // The stream is left open because a Bitmap created from a stream needs that stream
                // for as long as the image lives.
                var stream = new MemoryStream(_dadosDanfe.LogoBinary);

                imgLogo.Image = new Bitmap(stream);
            }
        }

        private void InitializeParameters()
        {
            // Each lookup string must match a parameter name defined in the report template.
            _p_prodDesc = Report.GetParameterByName("p_prodDesc");
            _p_prodDescValue = Report.GetParameterByName("p_prodDescValue");
            _p_totDescAcrItem = Report.GetParameterByName("p_totDescAcrItem");
            _p_subtotDesc = Report.GetParameterByName("p_subtotDesc");
            _p_subtotValue = Report.GetParameterByName("p_subtotValue");
            _p_methodOfPayment = Report.GetParameterByName("p_methodOfPayment");
            _p_footerDateHour = Report.GetParameterByName("p_footerDateHour");
            _p_MsgQRCode = Report.GetParameterByName("p_MsgQRCode");
            _p_emitCNPJ = Report.GetParameterByName("p_emitCNPJ");
            _p_totBrutoItensValue = Report.GetParameterByName("p_totBrutoItensValue");
            _p_chaveConsulta = Report.GetParameterByName("p_chaveConsulta");
            _p_prodBrutValue = Report.GetParameterByName("p_prodBrutValue");
            _p_totValue = Report.GetParameterByName("p_totValue");
            _p_totTribValue = Report.GetParameterByName("p_totTribValue");
            _p_entregaDesc = Report.GetParameterByName("p_entregaDesc");
            _p_numCupDesc = Report.GetParameterByName("p_numCupDesc");
            _p_idConsumidor = Report.GetParameterByName("p_idConsumidor");
            _p_NomeConsumidor = Report.GetParameterByName("p_NomeConsumidor");
            _p_EmitFantasia = Report.GetParameterByName("p_EmitFantasia");
            _p_EmitNome = Report.GetParameterByName("p_EmitNome");
            _p_EmitEndereco = Report.GetParameterByName("p_EmitEndereco");
            _p_EmitIE = Report.GetParameterByName("p_EmitIE");
            _p_EmitIM = Report.GetParameterByName("p_EmitIM");
            _p_NumItem = Report.GetParameterByName("p_NumItem");
            _p_CodProd = Report.GetParameterByName("p_CodProd");
            _p_DescProd = Report.GetParameterByName("p_DescProd");
            _p_QtdProd = Report.GetParameterByName("p_QtdProd");
            _p_UnidProd = Report.GetParameterByName("p_UnidProd");
            _p_VlrUnidProd = Report.GetParameterByName("p_VlrUnidProd");
            _p_VlrItemProd = Report.GetParameterByName("p_VlrItemProd");
            _p_VlrMP = Report.GetParameterByName("p_VlrMP");
            _p_ObsFiscal = Report.GetParameterByName("p_ObsFiscal");
            _p_NomeDest = Report.GetParameterByName("p_NomeDest");
            _p_InfoCompl = Report.GetParameterByName("p_InfoCompl");
            _p_NumSerieSAT = Report.GetParameterByName("p_NumSerieSAT");
            _p_Barcode = Report.GetParameterByName("p_Barcode");
            _p_QRCode = Report.GetParameterByName("p_QRCode");
            _p_MsgDestConsumidor = Report.GetParameterByName("p_MsgDestConsumidor");


        }

        private void Page_StartPage(object sender, EventArgs e)
        {
            InitializeParameters();
        }

        private void PageFooter1_BeforePrint(object sender, EventArgs e)
        {
            // The footer prints only when ImprimeRodape is true; otherwise it is hidden for the
            // page.
            if (!_dadosDanfe.ImprimeRodape)
            {
                PageFooter1.Visible = false;
            }
        }


        private void Table1_ManualBuild(object sender, System.EventArgs e)
        {

            // In Resumido format the item band is hidden and no rows are built.
            if (_formato.Equals(Models.Formato.Resumido))
                DivisaoIIpartV.Visible = false;
            else
            {
                // For each product the row parameters are set and row 0 is printed across all
                // columns, so three products produce three printed rows from the single template
                // row.
                for (int i = 0; i < _danfeDataSet.prod.Count; i++)
                    {
                        _p_NumItem.Value = _danfeDataSet.prod[i].indexProd;
                        _p_CodProd.Value = _danfeDataSet.prod[i].cProd;
                        _p_DescProd.Value = _danfeDataSet.prod[i].xProd;
                        _p_QtdProd.Value = _danfeDataSet.prod[i].qTrib;
                        _p_UnidProd.Value = _danfeDataSet.prod[i].uTrib;
                        _p_VlrUnidProd.Value = _danfeDataSet.prod[i].vUnit;
                        _p_VlrItemProd.Value = _danfeDataSet.prod[i].vTotTrib;
                        _p_prodBrutValue.Value = _danfeDataSet.prod[i].vTotal;

                        // PrintRow and then PrintColumns is the manual-build sequence that emits
                        // the current row using the values just assigned.
                        Table1.PrintRow(0);
                        Table1.PrintColumns();
                    }
            }
        }
        #endregion

    }
}
