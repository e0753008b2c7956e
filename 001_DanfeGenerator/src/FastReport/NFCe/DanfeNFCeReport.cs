/*
 * Fills a FastReport NFCe receipt template through event handlers, using a parsed DanfeDataSet and
 * the raw DadosDanfe. The constructor stores both inputs and hooks handlers to page, band, table,
 * row and label events. On each page start, every template parameter the handlers write is looked
 * up and cached in a field, so handlers that assign parameter values rely on a page start having
 * run first. Most handlers read the first row of the emitter, NFe and totals tables, then set
 * parameter values or hide a section. Formato.Resumido drops the item header and item table, and
 * the copy type set through SetDocumentCopyType feeds the copy-type row.
 */
#pragma warning disable 1591 // CS1591: publico sem documentação

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Globalization;
using DanfeGenerator.Common;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;
using FastReport;
using FastReport.Data;

namespace DanfeGenerator.FastReport.NFCe
{
    public class DanfeNfceReport : global::FastReport.DanfeNfeVarejo
    {
        #region Private properties

        /// <summary>
        /// Raw input used for the XML, logo, free-text message, footer flag and QR/URL data; parsed
        /// table values come from _danfeDataSet instead.
        /// </summary>
        private readonly DadosDanfe _dadosDanfe;
        private readonly DanfeDataSet _danfeDataSet;
        private readonly Formato _formato;
        private readonly NFCeCommon _nfceCommon;
        private readonly UtilDanfeGenerator _utilDanfeGenerator;
        /// <summary>
        /// Not readonly because callers change it between prepares of the same report; only
        /// CopyTypeRowData_BeforePrint reads it.
        /// </summary>
        private Via _documentCopyType;

        /// <summary>
        /// These parameter fields stay null until InitializeParameters runs on page start.
        /// </summary>
        private Parameter _p_chave;
        private Parameter _p_desconto;
        private Parameter _p_detPagtPag;
        private Parameter _p_emitCNPJ;
        private Parameter _p_emitxNome;
        private Parameter _p_enderEmitNro;
        private Parameter _p_enderEmitUF;
        private Parameter _p_enderEmitxCpl;
        private Parameter _p_enderEmitxLgr;
        private Parameter _p_enderEmitxMun;
        private Parameter _p_idedhEmi;
        private Parameter _p_idenNF;
        private Parameter _p_ideSerie;
        private Parameter _p_infAdicInfCpl;
        private Parameter _p_infNFeSuplQRCode;
        private Parameter _p_infoConsumidor;
        private Parameter _p_infoTributos;
        private Parameter _p_mensagemContingencia;
        private Parameter _p_MsgDestConsumidor;
        private Parameter _p_NFedhRecbto;
        private Parameter _p_NFenProt;
        private Parameter _p_pagvPag;
        private Parameter _p_prodCount;
        private Parameter _p_prodcProd;
        private Parameter _p_prodqTrib;
        private Parameter _p_produCom;
        private Parameter _p_prodvProd;
        private Parameter _p_prodvUnCom;
        private Parameter _p_prodxProd;
        private Parameter _p_tipoViaDocumento;
        private Parameter _p_totalvNF;
        private Parameter _p_troco;
        private Parameter _p_urlAutorizacao;
        private Parameter _p_valorFrete;
        private Parameter _p_valorItens;
        private Parameter _p_valorOutros;
        private Parameter _p_valorTotal;

        #endregion

        #region Private methods

        /// <summary>
        /// Each lookup goes through GetParameterByName, so a template missing any one of these
        /// names throws InvalidOperationException and stops the whole page start, including lookups
        /// listed after it.
        /// </summary>
        private void InitializeParameters()
        {
            _p_enderEmitxCpl = GetParameterByName("p_enderEmitxCpl");
            _p_emitCNPJ = GetParameterByName("p_emitCNPJ");
            _p_prodCount = GetParameterByName("p_prodCount");

            _p_valorItens = GetParameterByName("p_valorItens");
            _p_desconto = GetParameterByName("p_desconto");
            _p_valorOutros = GetParameterByName("p_valorOutros");
            _p_valorTotal = GetParameterByName("p_valorTotal");
            _p_totalvNF = GetParameterByName("p_totalvNF");
            _p_pagvPag = GetParameterByName("p_pagvPag");
            _p_detPagtPag = GetParameterByName("p_detPagtPag");
            _p_troco = GetParameterByName("p_troco");

            _p_urlAutorizacao = GetParameterByName("p_urlAutorizacao");
            _p_chave = GetParameterByName("p_chave");
            _p_infoConsumidor = GetParameterByName("p_infoConsumidor");
            _p_idedhEmi = GetParameterByName("p_idedhEmi");
            _p_tipoViaDocumento = GetParameterByName("p_tipoViaDocumento");
            _p_mensagemContingencia = GetParameterByName("p_mensagemContingencia");
            _p_NFedhRecbto = GetParameterByName("p_NFedhRecbto");
            _p_infoTributos = GetParameterByName("p_infoTributos");
            _p_NFenProt = GetParameterByName("p_NFenProt");
            _p_valorFrete = GetParameterByName("p_valorFrete");
            _p_emitxNome = GetParameterByName("p_emitxNome");
            _p_enderEmitxLgr = GetParameterByName("p_enderEmitxLgr");
            _p_enderEmitNro = GetParameterByName("p_enderEmitNro");
            _p_enderEmitxMun = GetParameterByName("p_enderEmitxMun");
            _p_enderEmitUF = GetParameterByName("p_enderEmitUF");
            _p_prodcProd = GetParameterByName("p_prodcProd");
            _p_prodxProd = GetParameterByName("p_prodxProd");
            _p_prodvUnCom = GetParameterByName("p_prodvUnCom");
            _p_prodvProd = GetParameterByName("p_prodvProd");
            _p_produCom = GetParameterByName("p_produCom");
            _p_prodqTrib = GetParameterByName("p_prodqTrib");

            _p_idenNF = GetParameterByName("p_idenNF");
            _p_ideSerie = GetParameterByName("p_ideSerie");
            _p_infAdicInfCpl = GetParameterByName("p_infAdicInfCpl");
            _p_infNFeSuplQRCode = GetParameterByName("p_infNFeSuplQRCode");
            _p_MsgDestConsumidor = GetParameterByName("p_MsgDestConsumidor");
        }

        /// <summary>
        /// Runs on every page start, so the lookups repeat per page and the handlers always hold
        /// the current template's parameter objects.
        /// </summary>
        private void Page1_StartPage(object sender, EventArgs e)
        {
            InitializeParameters();
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="DanfeNfceReport"/>.
        /// </summary>
        /// <param name="danfeDataSet">The danfe data set.</param>
        /// <param name="dadosDanfe">The dados danfe.</param>
        /// <param name="formato">The format.</param>
        public DanfeNfceReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe, Formato formato)
        {
            // Sets the default culture for threads in the whole application domain, not just this
            // report; the decimal parsing and ToString calls in the handlers below use whatever
            // culture the rendering thread ends up with.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
            _dadosDanfe = dadosDanfe;
            _danfeDataSet = danfeDataSet;
            _formato = formato;
            _utilDanfeGenerator = new UtilDanfeGenerator();
            _nfceCommon = new NFCeCommon();

            Page.StartPage += Page1_StartPage;
            DivisaoI.BeforePrint += DivisaoI_BeforePrint;
            DivisaoIICabecalho.BeforePrint += DivisaoIICabecalho_BeforePrint;
            DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
            DivisaoV.BeforePrint += DivisaoV_BeforePrint;
            DivisaoVI.BeforePrint += DivisaoVI_BeforePrint;
            DivisaoVIIpartI.BeforePrint += DivisaoVIIpartI_BeforePrint;
            DivisaoVIIpartII.BeforePrint += DivisaoVIIpartII_BeforePrint;
            DivisaoVIIIpartI.BeforePrint += DivisaoVIIIpartI_BeforePrint;
            DivisaoVIIIpartII.BeforePrint += DivisaoVIIIpartII_BeforePrint;
            DivisaoX.BeforePrint += DivisaoX_BeforePrint;
            PageFooter.BeforePrint += PageFooter_BeforePrint;
            Table1.ManualBuild += Table1_ManualBuild;

            DescTotItemsRowData.AfterData += DescTotItemsRowData_AfterData;
            OtherVlTotItemsRowData.AfterData += OtherVlTotItemsRowData_AfterData;
            FreightRowData.BeforePrint += FreightRowData_BeforePrint;
            CopyTypeRowData.BeforePrint += CopyTypeRowData_BeforePrint;
            lblCabEnderEmit.BeforePrint += LblCabEnderEmit_BeforePrint;
            lblQueryUrl.BeforePrint += LblQueryUrl_BeforePrint;
            lblNFeIdColumns.BeforePrint += LblNFeIdColumns_BeforePrint;
            lblNFCeInfo.BeforePrint += LblNFCeInfo_BeforePrint;
            lblAuthDate.BeforePrint += LblAuthDate_BeforePrint;
            lblMessage.BeforePrint += LblMessage_BeforePrint;
            lblTaxBurdenInfo.BeforePrint += LblTaxBurdenInfo_BeforePrint;
            imgLogo.BeforePrint += ImgLogo_BeforePrint;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Must be called before Prepare, because the value is read only when the copy-type row
        /// prints.
        /// </summary>
        public void SetDocumentCopyType(Via documentCopyType)
        {
            _documentCopyType = documentCopyType;
        }

        #endregion

        #region Events

        /// <summary>
        /// Assumes the emitter table has at least one row; only row 0 is used, and the CNPJ goes
        /// through the FormatCNPJ extension before display.
        /// </summary>
        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            _p_emitCNPJ.Value = _danfeDataSet.emit[0].CNPJ.FormatCNPJ();
            _p_emitxNome.Value = _danfeDataSet.emit[0].xNome;
            _p_enderEmitxLgr.Value = _danfeDataSet.emit[0].xLgr;
            _p_enderEmitNro.Value = _danfeDataSet.emit[0].nro;
            _p_enderEmitxMun.Value = _danfeDataSet.emit[0].xMun;
            _p_enderEmitUF.Value = _danfeDataSet.emit[0].UF;
        }

        private void DivisaoIICabecalho_BeforePrint(object sender, EventArgs e)
        {
            // In the summary format the item header band and every column title are hidden along
            // with the item table in Table1_ManualBuild.
            if (_formato.Equals(Formato.Resumido))
            {
                DivisaoIICabecalho.Visible = false;
                lblProdCodTitle.Visible = false;
                lblProdDescrTitle.Visible = false;
                lblProdQtdTitle.Visible = false;
                lblProdVlUnitTitle.Visible = false;
                lblProdVlTotTitle.Visible = false;
            }
        }

        /// <summary>
        /// Builds the totals block, the payment list and the change value. Payments add up into
        /// totalTroco, and the note total is then subtracted. For example, payments 50 and 30 with
        /// vNF 72.50 give 80 − 72.50 = 7.50, so the change row shows 7.50. When payments equal or
        /// fall short of the total, the change row is hidden.
        /// </summary>
        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {
            decimal totalTroco = 0;

            _p_prodCount.Value = _danfeDataSet.prod.Count;
            // Subtotals are matched on their exact description text; a missing entry leaves the
            // parameter null through the null-conditional.
            _p_valorItens.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor itens R$")?.Valor;
            _p_desconto.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto R$")?.Valor;
            _p_valorOutros.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor outros (+) R$")?.Valor;
            _p_valorTotal.Value = _danfeDataSet.total[0].vProd;
            _p_totalvNF.Value = _danfeDataSet.total[0].vNF;

            // Reset first so a second Prepare on the same instance does not append onto payment
            // lines left from the previous run.
            _p_detPagtPag.Value = null;
            _p_pagvPag.Value = null;

            for (int i = 0; i < _danfeDataSet.pag.Count; i++)
            {
                // On the first pass Value is null, and concatenating null acts as empty. Each
                // entry ends with a newline, so payment types and amounts line up row for row in
                // two parallel text columns.
                _p_detPagtPag.Value = _p_detPagtPag.Value?.ToString() + _danfeDataSet.pag[i].tPag + Environment.NewLine;
                _p_pagvPag.Value = _p_pagvPag.Value?.ToString() + _danfeDataSet.pag[i].vPag + Environment.NewLine;

                // Convert.ToDecimal parses vPag with the current culture, so the text must match
                // that culture's decimal separator.
                totalTroco += Convert.ToDecimal(_danfeDataSet.pag[i].vPag);
            }

            totalTroco -= Convert.ToDecimal(_danfeDataSet.total[0].vNF);

            if (totalTroco > 0)
            {
                _p_troco.Value = totalTroco.ToString();
            }
            else
            {
                ValueChangeRowData.Visible = false;
            }
        }

        private void DivisaoV_BeforePrint(object sender, EventArgs e)
        {
            _p_infNFeSuplQRCode.Value = _dadosDanfe.UrlAutorizacao;
        }

        private void DivisaoVI_BeforePrint(object sender, EventArgs e)
        {
            _p_infoConsumidor.Value = GetConsumidorInfo();
        }

        private void DivisaoVIIIpartI_BeforePrint(object sender, EventArgs e)
        {
            string tpEmis = _danfeDataSet.NFe[0].tpEmis;
            bool nfceEmContingencia = tpEmis == "9" || tpEmis == "4";
            if (nfceEmContingencia)
            {
                DivisaoVIIIpartI.Visible = true;
                DivisaoVIIIpartIII.Visible = true;
                _p_mensagemContingencia.Value = "EMITIDA EM CONTINGÊNCIA";
            }
            else
            {
                DivisaoVIIIpartI.Visible = false;
                DivisaoVIIIpartIII.Visible = false;
            }
        }

        private void DivisaoVIIIpartII_BeforePrint(object sender, EventArgs e)
        {
            string tpAmb = _danfeDataSet.NFe[0].tpAmb;

            // Only the value "2" shows this section.
            if (tpAmb.Equals("2"))
            {
                DivisaoVIIIpartII.Visible = true;
            }
            else
            {
                DivisaoVIIIpartII.Visible = false;
            }
        }

        private void DivisaoVIIpartI_BeforePrint(object sender, EventArgs e)
        {
            _p_idenNF.Value = _danfeDataSet.NFe[0].nNF;
            _p_ideSerie.Value = _danfeDataSet.NFe[0].serie;
            // Assumes infAd has a row; additional info text is copied as is.
            _p_infAdicInfCpl.Value = _danfeDataSet.infAd[0].infCpl;
        }

        private void DivisaoVIIpartII_BeforePrint(object sender, EventArgs e)
        {
            string nProt = _danfeDataSet.NFe[0].nProt;

            // With no protocol number the whole protocol section is hidden and its parameter is
            // left unset.
            if (string.IsNullOrEmpty(nProt))
            {
                DivisaoVIIpartII.Visible = false;
            }
            else
            {
                _p_NFenProt.Value = _danfeDataSet.NFe[0].nProt;
            }
        }

        private void DivisaoX_BeforePrint(object sender, EventArgs e)
        {
            // The section is shown only when the message has non-whitespace text; otherwise its
            // visibility stays as the template defines it.
            if (!string.IsNullOrEmpty(_dadosDanfe.ImpDestConsumidor) && !string.IsNullOrWhiteSpace(_dadosDanfe.ImpDestConsumidor))
            {
                DivisaoX.Visible = true;
                _p_MsgDestConsumidor.Value = _dadosDanfe.ImpDestConsumidor;
            }
        }

        private void PageFooter_BeforePrint(object sender, EventArgs e)
        {
            if (!_dadosDanfe.ImprimeRodape)
            {
                PageFooter.Visible = false;
            }
        }

        /// <summary>
        /// Builds the item table by hand. In the full format, each product's values are loaded into
        /// the parameters and row 0 is printed once, so three products yield three printed rows and
        /// zero products yield none. PrintColumns right after PrintRow emits that row's cells
        /// before the next product overwrites the parameters.
        /// </summary>
        private void Table1_ManualBuild(object sender, EventArgs e)
        {
            if (_formato.Equals(Formato.Resumido))
            {
                DivisaoII.Visible = false;
            }
            else
            {
                for (int i = 0; i < _danfeDataSet.prod.Count; i++)
                {
                    _p_prodcProd.Value = _danfeDataSet.prod[i].cProd;
                    _p_prodxProd.Value = _danfeDataSet.prod[i].xProd;
                    _p_prodvUnCom.Value = _danfeDataSet.prod[i].vUnit;
                    _p_produCom.Value = _danfeDataSet.prod[i].uTrib;
                    _p_prodvProd.Value = _danfeDataSet.prod[i].vTotal;
                    _p_prodqTrib.Value = _danfeDataSet.prod[i].qTrib;

                    Table1.PrintRow(0);
                    Table1.PrintColumns();
                }
            }
        }

        private void CopyTypeRowData_BeforePrint(object sender, EventArgs e)
        {
            // Only code "9" shows the copy row, which is narrower than the "9" or "4" test used
            // for the contingency message. The label comes from Consts.DocumentCopyTypes by Via
            // key; a missing key yields the default pair, whose Value is null.
            bool documentoEmitidoEmContigencia = _danfeDataSet.NFe[0].tpEmis.Equals("9");
            if (documentoEmitidoEmContigencia)
            {
                _p_tipoViaDocumento.Value = Consts.DocumentCopyTypes.FirstOrDefault(x => x.Key == _documentCopyType).Value;
            }
            else
            {
                CopyTypeRowData.Visible = false;
            }
        }

        private void DescTotItemsRowData_AfterData(object sender, EventArgs e)
        {
            // AfterData fires after the label text is filled from data. The row hides when that
            // text is empty or parses to zero, for example "0".
            bool isValueNull = string.IsNullOrEmpty(lblDescTotItems.Text) || decimal.Parse(lblDescTotItems.Text) == 0;

            if (isValueNull)
            {
                this.DescTotItemsRowData.Visible = false;
            }
        }

        private void FreightRowData_BeforePrint(object sender, EventArgs e)
        {
            string valorFrete = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Frete R$")?.Valor;
            // Despite its name, the flag is true when a freight subtotal exists and is nonzero;
            // then the row shows it. A missing entry or a zero value hides the row.
            var isValueNull = !string.IsNullOrEmpty(valorFrete) && decimal.Parse(valorFrete) != 0;

            if (isValueNull)
            {
                _p_valorFrete.Value = valorFrete;
            }
            else
            {
                this.FreightRowData.Visible = false;
            }
        }

        private void OtherVlTotItemsRowData_AfterData(object sender, EventArgs e)
        {
            bool isValueNull = string.IsNullOrEmpty(lblOtherVlTotItems.Text) || decimal.Parse(lblOtherVlTotItems.Text) == 0;

            if (isValueNull)
            {
                this.OtherVlTotItemsRowData.Visible = false;
            }
        }

        private void ImgLogo_BeforePrint(object sender, EventArgs e)
        {
            // The logo is decoded from the byte array only when it is non-empty; otherwise the
            // template's own image stays.
            if (_dadosDanfe.LogoBinary != null && _dadosDanfe.LogoBinary.Length > 0)
            {
                var ms = new MemoryStream(_dadosDanfe.LogoBinary);
                this.imgLogo.Image = new Bitmap(ms);
            }
        }

        private void LblAuthDate_BeforePrint(object sender, EventArgs e)
        {
            _p_NFedhRecbto.Value = _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
        }

        private void LblCabEnderEmit_BeforePrint(object sender, EventArgs e)
        {
            // A trailing comma is added so the complement reads as a separate part of the address
            // line; an empty complement leaves the parameter untouched.
            var enderecoCompemento = _danfeDataSet.emit[0].xCpl;

            if (!string.IsNullOrEmpty(enderecoCompemento))
            {
                _p_enderEmitxCpl.Value = enderecoCompemento + ",";
            }
        }

        private void LblMessage_BeforePrint(object sender, EventArgs e)
        {
            // Pipe characters become line breaks, so "A|B" prints on two lines; surrounding
            // whitespace is trimmed.
            this.lblMessage.Text = _dadosDanfe.Mensagem.Replace("|", "\n").Trim();
        }

        private void LblNFCeInfo_BeforePrint(object sender, EventArgs e)
        {
            // Reads issue date from the registered report data source column "ide.dhEmi", not from
            // _danfeDataSet like the other handlers.
            _p_idedhEmi.Value = GetValueStringFrom("ide", "dhEmi").FormatToDateTimeString();
        }

        private void LblNFeIdColumns_BeforePrint(object sender, EventArgs e)
        {
            _p_chave.Value = _danfeDataSet.NFe[0].chave;
        }

        private void LblQueryUrl_BeforePrint(object sender, EventArgs e)
        {
            _p_urlAutorizacao.Value = GetUrlDanfe();
        }

        private void LblTaxBurdenInfo_BeforePrint(object sender, EventArgs e)
        {
            // The tax-burden line prints only when a total is present; otherwise the label is
            // hidden.
            var vTotTrib = _danfeDataSet.total[0].vTotTrib;

            if (!string.IsNullOrEmpty(vTotTrib))
            {
                _p_infoTributos.Value = "Informação dos Tributos Totais Incidentes (Lei Federal 12.741 /2012). R$ " + vTotTrib;
            }
            else
            {
                lblTaxBurdenInfo.Visible = false;
            }
        }

        #endregion

        #region Private methods

        private string GetConsumidorInfo()
        {
            // When the XML carries delivery tag content, delivery details replace the consumer
            // identification block.
            var entregaTag = UtilDanfeGenerator.GetConteudoTag(_dadosDanfe.Xml, "entrega");
            if (entregaTag.Length > 0)
            {
                return NFCeCommon.GetInfoEntrega(entregaTag);
            }
            else
                return NFCeCommon.GetInfoConsumidor(_danfeDataSet);
        }

        private string GetUrlDanfe()
        {
            return UtilDanfeGenerator.GetUrlDanfe(_dadosDanfe, _danfeDataSet);
        }

        private Parameter GetParameterByName(string parameterName)
        {
            // A missing parameter fails loudly with its name rather than leaving a null field that
            // would fail later inside a handler.
            Parameter param = Report.Parameters.FindByName(parameterName);
            if (param == null)
                throw new InvalidOperationException("Parâmetro (" + parameterName + ") não encontrado no relatório!");
            return param;
        }

        private string GetValueStringFrom(string table, string column)
        {
            // Joins table and column with a dot, so ("ide", "dhEmi") becomes "ide.dhEmi"; a null
            // column value returns null.
            string tableColumn = table + "." + column;
            object value = Report.GetColumnValue(tableColumn);
            return value?.ToString();
        }

        #endregion
    }
}

#pragma warning restore 1591
