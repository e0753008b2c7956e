/*
 * Fills the FastReport layout inherited from DanfeNfeVarejo, using a DanfeDataSet and a
 * DadosDanfe, through handlers that the constructor attaches to the template's page, bands, rows,
 * labels and item table. On each page start every named report parameter is looked up again. The
 * BeforePrint, AfterData and ManualBuild handlers that fire after that either write values into
 * those parameters or hide the parts whose data is empty. The Formato decides whether item rows
 * are printed at all. The copy type must be set through SetDocumentCopyType before Prepare.
 */
using System;
using System.Globalization;
using DanfeGenerator.Models;
using DanfeGenerator.Models.Datasource;
using FastReport.Data;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using DanfeGenerator.Extensions;
using DanfeGenerator.Common;
using DanfeGenerator.Helpers;
using MidaZa.Domain.Extensions;

namespace DanfeGenerator.FastReport.NFeVarejo
{
    [ExcludeFromCodeCoverage]
    public class DanfeNfeVarejoReport : global::FastReport.DanfeNfeVarejo
    {
        #region Fields

        /// <summary>
        /// Supplies the raw XML, logo, free-text messages and the footer and per-item-value flags
        /// that the handlers read.
        /// </summary>
        private readonly DadosDanfe _dadosDanfe;
        /// <summary>
        /// Most handlers read only row [0] of its single-row tables (emit, total, NFe, infAd); only
        /// prod and pag are walked in full.
        /// </summary>
        private readonly DanfeDataSet _danfeDataSet;

        /// <summary>
        /// Only Formato.Resumido changes anything here: it hides the item header, the column titles
        /// and the item section.
        /// </summary>
        private readonly Formato _formato;

        /// <summary>
        /// Left writable so one instance can be prepared twice, once per copy; only
        /// CopyTypeRowData_BeforePrint reads it.
        /// </summary>
        private Via _documentCopyType;

        /// <summary>
        /// Every parameter handle stays null until InitializeParameters runs on page start, and all
        /// value-writing handlers depend on that having happened first.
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
        private Parameter _p_prodDesc;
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
        private Parameter _p_valorBaseCalculoIbsCbs;
        private Parameter _p_valorItens;
        private Parameter _p_valorCbs;
        private Parameter _p_valorIbsUf;
        private Parameter _p_valorIbsMun;
        private Parameter _p_valorOutros;
        private Parameter _p_valorTotal;

        #endregion

        #region Methods

        /// <summary>
        /// Resolves each handle by its template name. GetParameterByName throws as soon as a name
        /// is absent, so a template missing any one parameter fails at the first page start instead
        /// of printing partial data.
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
            _p_prodDesc = GetParameterByName("p_prodDesc");
            // The template name here, p_valorBaseIbsCbs, is not the same as the field name; keep
            // it matching the template when renaming either.
            _p_valorBaseCalculoIbsCbs = GetParameterByName("p_valorBaseIbsCbs");
            _p_valorCbs = GetParameterByName("p_valorCbs");
            _p_valorIbsUf = GetParameterByName("p_valorIbsUf");
            _p_valorIbsMun = GetParameterByName("p_valorIbsMun");
        }

        private void Page1_StartPage(object sender, EventArgs e)
        {
            InitializeParameters();
        }

        /// <summary>
        /// Stores the inputs and wires every handler; nothing is read from the data until the
        /// report is prepared.
        /// </summary>
        public DanfeNfeVarejoReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe, Formato formato) 
        {
            // This sets the process-wide default thread culture, not a setting of this report, so
            // it also affects threads that have not chosen a culture themselves.
            CultureInfo.DefaultThreadCurrentCulture = global::DanfeGenerator.Extensions.CultureInfoExtensions.GetCultureInfo();
            _dadosDanfe = dadosDanfe;
            _danfeDataSet = danfeDataSet;
            _formato = formato;
            
            // Subscribed first so the parameters are resolved before the bands on that page print.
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

            // The item table is filled in code one row per product; see Table1_ManualBuild.
            Table1.ManualBuild += Table1_ManualBuild;

            // These two use AfterData so the handler can test the text the label already received
            // from its template expression.
            DescTotItemsRowData.AfterData += DescTotItemsRowData_AfterData;
            OtherVlTotItemsRowData.AfterData += OtherVlTotItemsRowData_AfterData;
            FreightRowData.BeforePrint += FreightRowData_BeforePrint;
            DataIbsCbs.BeforePrint += DataIbsCbs_BeforePrint;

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
        
        private void DataIbsCbs_BeforePrint(object sender, EventArgs e)
        {
            // The band is hidden only when all four totals are empty. For example, vCBS "1.20"
            // with the other three empty still shows the band, and the empty values are passed
            // through as they are.
            if (_danfeDataSet.total[0].vBCIBSCBS.IsNullOrEmpty() && 
                _danfeDataSet.total[0].vCBS.IsNullOrEmpty() && 
                _danfeDataSet.total[0].vIBSUF.IsNullOrEmpty() && 
                _danfeDataSet.total[0].vIBSMun.IsNullOrEmpty())
            {
                DataIbsCbs.Visible = false;
            }
            else
            {
                DataIbsCbs.Visible = true;
                _p_valorBaseCalculoIbsCbs.Value = _danfeDataSet.total[0].vBCIBSCBS;
                _p_valorCbs.Value = _danfeDataSet.total[0].vCBS;
                _p_valorIbsUf.Value = _danfeDataSet.total[0].vIBSUF;
                _p_valorIbsMun.Value = _danfeDataSet.total[0].vIBSMun;    
            }
        }

        public void SetDocumentCopyType(Via documentCopyType)
        {
            _documentCopyType = documentCopyType;
        }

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
            // Hides the header band and each column title, because Table1_ManualBuild prints no
            // item rows in this format.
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

        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {
            var totalTroco = 0m;

            // Item count comes from prod, while the subtotal figures come from SubTotais entries
            // that must match Descricao exactly; a missing entry leaves the parameter null.
            _p_prodCount.Value = _danfeDataSet.prod.Count;
            _p_valorItens.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor itens R$")?.Valor;
            _p_desconto.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto R$")?.Valor;
            _p_valorOutros.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor outros (+) R$")?.Valor;
            _p_valorTotal.Value = _danfeDataSet.total[0].vProd;
            _p_totalvNF.Value = _danfeDataSet.total[0].vNF;

            // Cleared before appending so that a second Prepare on the same instance does not add
            // the payments onto the previous copy's text.
            _p_detPagtPag.Value = null;
            _p_pagvPag.Value = null;

            for (int i = 0; i < _danfeDataSet.pag.Count; i++)
            {
                // One line per payment in both parameters keeps each type on the same line as its
                // amount.
                _p_detPagtPag.Value += $"{_danfeDataSet.pag[i].tPag}{Environment.NewLine}";
                _p_pagvPag.Value += $@"{_danfeDataSet.pag[i].vPag}{Environment.NewLine}";
                totalTroco += Convert.ToDecimal(_danfeDataSet.pag[i].vPag);
            }

            // Change is the sum of payments minus vNF. For example, payments 50.00 and 30.00
            // against vNF 72.50 give 7.50 and the row shows. Payments totalling exactly 72.50 give
            // 0 and the row is hidden.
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
            switch (_danfeDataSet.NFe[0].tpEmis) 
            {
                default:
                    DivisaoVIIIpartI.Visible = false;
                    DivisaoVIIIpartIII.Visible = false;
                    break;
                case "9":
                case "4":
                    DivisaoVIIIpartI.Visible = true;
                    // When a protocol number is present, the pending-authorization label is
                    // cleared. When it is blank, part III shows with the contingency message.
                    if (!string.IsNullOrWhiteSpace(_danfeDataSet.NFe[0].nProt))
                    {
                        DivisaoVIIIpartIII.Visible = false;
                        lblInfoAutPendDivVIII.Text = string.Empty;
                    }
                    else
                    {
                        DivisaoVIIIpartIII.Visible = true;
                        _p_mensagemContingencia.Value = "EMITIDA EM CONTINGÊNCIA";
                    }
                    break;
            }
        }

        private void DivisaoVIIIpartII_BeforePrint(object sender, EventArgs e)
        {
            if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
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
            // Number and series come from row [0] of NFe, and the additional info from row [0] of
            // infAd.
            _p_idenNF.Value = _danfeDataSet.NFe[0].nNF;
            _p_ideSerie.Value = _danfeDataSet.NFe[0].serie;
            _p_infAdicInfCpl.Value = _danfeDataSet.infAd[0].infCpl;
        }

        private void DivisaoVIIpartII_BeforePrint(object sender, EventArgs e)
        {
            // With no protocol number the band is hidden and p_NFenProt is left as it was.
            if (string.IsNullOrEmpty(_danfeDataSet.NFe[0].nProt))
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
            // Shows the band only when the message has non-whitespace text; otherwise the band
            // keeps whatever visibility the template gives it.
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

        private void Table1_ManualBuild(object sender, EventArgs e)
        {
            // Resumido hides the whole item section and prints no rows.
            if (_formato.Equals(Formato.Resumido))
            {
                DivisaoII.Visible = false;
            }
            else
            {
                // For each product the parameters are loaded and row 0 is printed. When
                // GerarValoresItens is set, row 1 is printed as well, so 3 products give 6 table
                // rows, or 3 without the flag.
                for (var n = 0; n < _danfeDataSet.prod.Count; n++)
                {
                    _p_prodcProd.Value = _danfeDataSet.prod[n].cProd;
                    _p_prodxProd.Value = _danfeDataSet.prod[n].xProd;
                    _p_prodvUnCom.Value = _danfeDataSet.prod[n].vUnit;
                    _p_produCom.Value = _danfeDataSet.prod[n].uTrib;
                    _p_prodvProd.Value = _danfeDataSet.prod[n].vTotal;
                    _p_prodqTrib.Value = _danfeDataSet.prod[n].qTrib;
                    _p_prodDesc.Value = _danfeDataSet.prod[n].vDesc;
                    Table1.PrintRow(0);
                    Table1.PrintColumns();
                    
                    if (_dadosDanfe.GerarValoresItens)
                    {
                        Table1.PrintRow(1);
                        Table1.PrintColumns();    
                    }
                }
            }
        }

        private void CopyTypeRowData_BeforePrint(object sender, EventArgs e)
        {
            // The copy label is printed only when tpEmis is "9"; for any other value the row is
            // hidden.
            if (_danfeDataSet.NFe[0].tpEmis.Equals("9"))
            {
                // Looks up the label for the Via given to SetDocumentCopyType; with no matching
                // key the value of the default pair is used.
                _p_tipoViaDocumento.Value = Consts.DocumentCopyTypes.FirstOrDefault(x => x.Key == _documentCopyType).Value;
            }
            else
            {
                CopyTypeRowData.Visible = false;
            }
        }

        private void DescTotItemsRowData_AfterData(object sender, EventArgs e)
        {
            // Hides the row when the text is empty or parses to zero. Text that decimal.Parse
            // cannot read throws instead.
            if (string.IsNullOrEmpty(lblDescTotItems.Text) || decimal.Parse(lblDescTotItems.Text) == 0m)
            {
                DescTotItemsRowData.Visible = false;
            }
        }

        private void FreightRowData_BeforePrint(object sender, EventArgs e)
        {
            // Frete R$ is taken from SubTotais rather than from a label. A missing entry, empty
            // text or a zero amount hides the row.
            var texto = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Frete R$")?.Valor;

            if (!string.IsNullOrEmpty(texto) && decimal.Parse(texto) != 0m)
            {
                _p_valorFrete.Value = texto;
            }
            else
            {
                FreightRowData.Visible = false;
            }
        }

        private void OtherVlTotItemsRowData_AfterData(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(lblOtherVlTotItems.Text) || decimal.Parse(lblOtherVlTotItems.Text) == 0m)
            {
                OtherVlTotItemsRowData.Visible = false;
            }
        }

        private void ImgLogo_BeforePrint(object sender, EventArgs e)
        {
            UtilDanfeGenerator.SetBitmap(_dadosDanfe, imgLogo);
        }

        private void LblAuthDate_BeforePrint(object sender, EventArgs e)
        {
            _p_NFedhRecbto.Value = _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
        }

        private void LblCabEnderEmit_BeforePrint(object sender, EventArgs e)
        {
            // Adds a trailing comma to the complement so it reads as a separate address part. When
            // the complement is empty the parameter is not touched.
            var xCpl = _danfeDataSet.emit[0].xCpl;
            
            if (!string.IsNullOrEmpty(xCpl))
            {
                _p_enderEmitxCpl.Value = $@"{xCpl},";
            }
        }

        private void LblMessage_BeforePrint(object sender, EventArgs e)
        {
            // Each pipe becomes a line break before trimming; a null message leaves the label text
            // null.
            lblMessage.Text = _dadosDanfe.Mensagem?.Replace("|", Environment.NewLine).Trim();
        }

        private void LblNFCeInfo_BeforePrint(object sender, EventArgs e)
        {
            // Unlike most handlers, this one reads the emission date from the data source
            // registered with the report, not from _danfeDataSet.
            _p_idedhEmi.Value = GetValueStringFrom("ide", "dhEmi").FormatToDateTimeString();
        }

        private void LblNFeIdColumns_BeforePrint(object sender, EventArgs e)
        {
            _p_chave.Value = _danfeDataSet.NFe[0].chave;
        }

        private void LblQueryUrl_BeforePrint(object sender, EventArgs e)
        {
            _p_urlAutorizacao.Value = UtilDanfeGenerator.GetUrlDanfe(_dadosDanfe, _danfeDataSet);
        }

        private void LblTaxBurdenInfo_BeforePrint(object sender, EventArgs e)
        {
            var vTotTrib = _danfeDataSet.total[0].vTotTrib;
            // An empty vTotTrib hides the whole tax-burden label rather than printing the sentence
            // without an amount.
            if (!string.IsNullOrEmpty(vTotTrib))
            {
                _p_infoTributos.Value = $@"Informação dos Tributos Totais Incidentes (Lei Federal 12.741 /2012). R$ {vTotTrib}";
            }
            else
            {
                lblTaxBurdenInfo.Visible = false;
            }
        }

        private string GetConsumidorInfo()
        {
            string xml = _dadosDanfe.Xml;
            // If the XML has a non-empty entrega block, the delivery info is printed in place of
            // the consumer details built from the dataset.
            var cliTagBlocoEntrega = UtilDanfeGenerator.GetConteudoTag(xml, "entrega");

            if (cliTagBlocoEntrega.Length > 0)
            {
                var entrega = NFCeCommon.GetInfoEntrega(cliTagBlocoEntrega);

                return entrega;
            }

            return NFCeCommon.GetInfoConsumidor(_danfeDataSet);
        }

        private Parameter GetParameterByName(string parameterName)
        {
            // Throws on a missing parameter name instead of returning null, so lookups never hand
            // back a null handle.
            return Report.Parameters.FindByName(parameterName) ?? throw new InvalidOperationException($"Parâmetro ({parameterName}) não encontrado no relatório!");
        }

        private string GetValueStringFrom(string table, string column)
        {
            // The column path is "table.column", for example "ide.dhEmi"; a null value gives a
            // null string.
            var value = Report.GetColumnValue($@"{table}.{column}");
            
            return value?.ToString();
        }
        #endregion
    }
}
