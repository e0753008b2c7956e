/*
 * Fills the parameters of an NFC-e receipt layout while it prints. The constructor stores the
 * DanfeDataSet and DadosDanfe and attaches handlers to the page and its bands. When the page
 * starts, InitializeParameters looks up each parameter by name. Each band's BeforePrint handler
 * then writes values, mostly from row 0 of the NFe, emit, total and infAd tables, into those
 * parameters, or hides a band when it has nothing to show. SetDocumentCopyType must be called
 * before Prepare, because the NFC-e header line reads it during printing.
 */
using System;
using System.Globalization;
using System.Linq;
using DanfeGenerator.Common;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFCeEcologica
{
    /// <summary>
    /// PageHeader, PageFooter, the Divisao bands, the lbl labels, the NFCeEcologica page and Report
    /// come from the DanfeNfeVarejoEcologica base layout; this class only attaches behaviour to
    /// them.
    /// </summary>
    public class DanfeNfceEcologicaReport : global::FastReport.DanfeNfeVarejoEcologica
    {
        /// <summary>
        /// Supplies UrlAutorizacao, UrlAutorizacaoChave, Mensagem, ImprimeRodape and Xml to the
        /// handlers.
        /// </summary>
        private readonly DadosDanfe _dadosDanfe;
        /// <summary>
        /// Source of the tables the handlers read; most handlers index row 0 of NFe, emit, total or
        /// infAd, so those tables need at least one row when their bands print.
        /// </summary>
        private readonly DanfeDataSet _danfeDataSet;
        /// <summary>
        /// Set by SetDocumentCopyType and read in DivisaoXII_BeforePrint; it is not readonly
        /// because one instance can print the consumer copy and then the establishment copy.
        /// </summary>
        private Via _documentCopyType;
        private readonly NFCeCommon _nfceCommon;
        private readonly UtilDanfeGenerator _utilDanfeGenerator;

        /// <summary>
        /// These stay null until InitializeParameters runs at page start; the handlers only assign
        /// their Value, which the layout then reads.
        /// </summary>
        private global::FastReport.Data.Parameter _p_AmbHomol;
        private global::FastReport.Data.Parameter _p_Chave;
        private global::FastReport.Data.Parameter _p_cProd;
        private global::FastReport.Data.Parameter _p_Desconto;
        private global::FastReport.Data.Parameter _p_DtHrRecebimento;
        private global::FastReport.Data.Parameter _p_EnderecoEmit;
        private global::FastReport.Data.Parameter _p_FormaPag;
        private global::FastReport.Data.Parameter _p_Frete;
        private global::FastReport.Data.Parameter _p_InfoComplement;
        private global::FastReport.Data.Parameter _p_InfoConsumidor;
        private global::FastReport.Data.Parameter _p_InfosEmit;
        private global::FastReport.Data.Parameter _p_InfosNFCe;
        private global::FastReport.Data.Parameter _p_LeiDilma;
        private global::FastReport.Data.Parameter _p_MsgFiscal;
        private global::FastReport.Data.Parameter _p_MsgImpressao;
        private global::FastReport.Data.Parameter _p_NumProt;
        private global::FastReport.Data.Parameter _p_QRCode;
        private global::FastReport.Data.Parameter _p_QtdTotalProd;
        private global::FastReport.Data.Parameter _p_qTrib;
        private global::FastReport.Data.Parameter _p_TipoPag;
        private global::FastReport.Data.Parameter _p_Troco;
        private global::FastReport.Data.Parameter _p_UrlDanfe;
        private global::FastReport.Data.Parameter _p_VlrOutros;
        private global::FastReport.Data.Parameter _p_VlrPag;
        private global::FastReport.Data.Parameter _p_VlrTotalProd;
        private global::FastReport.Data.Parameter _p_VlUnitProd;
        private global::FastReport.Data.Parameter _p_vNF;
        private global::FastReport.Data.Parameter _p_vTotal;
        private global::FastReport.Data.Parameter _p_xProd;

        public DanfeNfceEcologicaReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe)
        {
            // Sets the default culture for threads that have no culture of their own.
            // Convert.ToDecimal and decimal ToString in the handlers parse and format with the
            // thread culture, so the decimal strings in the data set must match it.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();

            _dadosDanfe = dadosDanfe;
            _danfeDataSet = danfeDataSet;
            _nfceCommon = new NFCeCommon();
            _utilDanfeGenerator = new UtilDanfeGenerator();
            // The BeforePrint handlers below depend on this StartPage handler having already
            // filled the parameter fields.
            NFCeEcologica.StartPage += NFCeEcologica_StartPage;
            PageHeader.BeforePrint += PageHeader_BeforePrint;
            DivisaoI.BeforePrint += DivisaoI_BeforePrint;
            DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
            DivisaoV.BeforePrint += DivisaoV_BeforePrint;
            DivisaoVI.BeforePrint += DivisaoVI_BeforePrint;
            DivisaoVII.BeforePrint += DivisaoVII_BeforePrint;
            DivisaoVIII.BeforePrint += DivisaoVIII_BeforePrint;
            DivisaoX.BeforePrint += DivisaoX_BeforePrint;
            DivisaoXI.BeforePrint += DivisaoXI_BeforePrint;
            DivisaoXII.BeforePrint += DivisaoXII_BeforePrint;
            DivisaoXIII.BeforePrint += DivisaoXIII_BeforePrint;
            PageFooter.BeforePrint += PageFooter_BeforePrint;
        }

        /// <summary>
        /// Shows this band only for tpEmis "9" or "4", the same values that DivisaoXII and
        /// DivisaoXIII treat as contingency emission.
        /// </summary>
        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            var formaEmissao = _danfeDataSet.NFe[0].tpEmis;
            var buscarLabel = formaEmissao == "9" || formaEmissao == "4";

            if (buscarLabel)
            {
                DivisaoI.Visible = true;
            }
            else
            {
                DivisaoI.Visible = false;
            }
        }

        #region Info Emit
        /// <summary>
        /// Builds the address as "street, number complement city - UF", for example "Rua A, 10 Sala
        /// 2 Centro - SP"; an empty complement leaves two spaces.
        /// </summary>
        private void PageHeader_BeforePrint(object sender, EventArgs e)
        {
            //Emitente
            _p_InfosEmit.Value = "CNPJ: " + _danfeDataSet.emit[0].CNPJ + " " + _danfeDataSet.emit[0].xNome;

            //Endereco
            _p_EnderecoEmit.Value = _danfeDataSet.emit[0].xLgr +
                                    ", " + _danfeDataSet.emit[0].nro + " " +
                                    _danfeDataSet.emit[0].xCpl + " " +
                                    _danfeDataSet.emit[0].xMun + " - " +
                                    _danfeDataSet.emit[0].UF;
        }
        #endregion

        #region Total itens
        /// <summary>
        /// The item total counts prod rows, not quantities: three rows of two units each gives 3.
        /// </summary>
        private void DivisaoIV_BeforePrint(object sender, EventArgs e)
        {
            // Total de itens
            _p_QtdTotalProd.Value = _danfeDataSet.prod.Count;
            // Valor total
            _p_VlrTotalProd.Value = _danfeDataSet.total[0].vProd;
        }
        #endregion

        #region Descontos
        /// <summary>
        /// Finds the subtotal by its exact Descricao text; if the row is missing or its Valor is
        /// empty, the band is hidden and the parameter is left as it was.
        /// </summary>
        private void DivisaoV_BeforePrint(object sender, EventArgs e)
        {
            // Desconto
            string desconto = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto R$")?.Valor;
            if (string.IsNullOrEmpty(desconto))
            {
                DivisaoV.Visible = false;
                return;
            }

            _p_Desconto.Value = desconto.ToString();
        }
        #endregion

        #region Total de descontos
        private void DivisaoVI_BeforePrint(object sender, EventArgs e)
        {
            // The subtotal labelled "Valor outros (+) R$" fills p_VlrOutros; a missing or empty
            // value hides DivisaoVI.
            string totalDesconto = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor outros (+) R$")?.Valor;
            if (string.IsNullOrEmpty(totalDesconto))
            {
                DivisaoVI.Visible = false;
                return;
            }

            _p_VlrOutros.Value = totalDesconto.ToString();
        }
        #endregion

        #region Frete
        private void DivisaoVII_BeforePrint(object sender, EventArgs e)
        {
            // Same lookup pattern for freight: a missing or empty "Frete R$" subtotal hides
            // DivisaoVII.
            string frete = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Frete R$")?.Valor;
            if (string.IsNullOrEmpty(frete))
            {
                DivisaoVII.Visible = false;
                return;
            }
            _p_Frete.Value = frete;
        }
        #endregion

        #region Formas de recebimento e Troco

        /// <summary>
        /// Lists every payment, one per line, and works out change as total paid minus vNF.
        /// </summary>
        private void DivisaoVIII_BeforePrint(object sender, EventArgs e)
        {
            decimal totalPago = 0;

            _p_vNF.Value = _danfeDataSet.total[0].vNF;
            // Clearing both values first keeps a second Prepare on the same instance from
            // appending to the previous copy's payment lines.
            _p_TipoPag.Value = null;
            _p_VlrPag.Value = null;

            for (var i = 0; i < _danfeDataSet.pag.Count; i++)
            {
                // Interpolating a null Value gives "", so the first pass starts each string with
                // only that payment's text and a newline.
                _p_TipoPag.Value = $"{_p_TipoPag.Value}" + _danfeDataSet.pag[i].tPag + Environment.NewLine;
                _p_VlrPag.Value = $"{_p_VlrPag.Value}" + _danfeDataSet.pag[i].vPag + Environment.NewLine;
                totalPago += Convert.ToDecimal(_danfeDataSet.pag[i].vPag);
            }

            // Example: payments "50" and "30" with vNF "72" give 80 - 72 = 8, so p_Troco becomes
            // "8". A paid total equal to or below vNF gives zero or less, which falls through to
            // hide the change band.
            totalPago -= Convert.ToDecimal(_danfeDataSet.total[0].vNF);
            if (totalPago > 0)
            {
                _p_Troco.Value = totalPago.ToString();
                return;
            }

            // Hides DivisaoIX, the band that shows p_Troco, not DivisaoVIII itself.
            DivisaoIX.Visible = false; // desiste de mostrar
        }
        #endregion

        #region UrlDanfe e Chave
        /// <summary>
        /// Chooses the consultation URL printed with the access key. It is only filled when
        /// UrlAutorizacao is non-empty; otherwise p_UrlDanfe stays empty even if
        /// UrlAutorizacaoChave is set.
        /// </summary>
        private void DivisaoX_BeforePrint(object sender, EventArgs e)
        {
            var urlDanfe = string.Empty;

            if (!string.IsNullOrEmpty(_dadosDanfe.UrlAutorizacao))
            {
                // The choice depends on the emitter UF, upper-cased. AM, SP and RR pick a URL by
                // tpAmb ("2" versus any other value), while RJ, PB, AC and AL use one fixed URL.
                if (_danfeDataSet.emit[0].UF.ToUpper() == "AM")
                {
                    if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
                    {
                        urlDanfe = "http://homnfce.sefaz.am.gov.br/nfceweb/formConsulta.do";
                    }
                    else
                    {
                        urlDanfe = "http://sistemas.sefaz.am.gov.br/nfceweb/formConsulta.do";
                    }
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "SP")
                {
                    if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
                    {
                        urlDanfe = "https://www.homologacao.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/" +
                                   "ConsultaPublica.aspx";
                    }
                    else
                    {
                        urlDanfe = "https://www.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/" +
                                   "ConsultaPublica.aspx";
                    }
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "RR")
                {
                    if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
                    {
                        urlDanfe = "http://200.174.88.103:8080/nfce/servlet/wp_consulta_nfce";
                    }
                    else
                    {
                        urlDanfe = "https://www.sefaz.rr.gov.br/nfce/servlet/wp_consulta_nfce";
                    }
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "RJ")
                {
                    urlDanfe = "http://nfce.fazenda.rj.gov.br/consulta";
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "PB")
                {
                    urlDanfe = "https://www5.receita.pb.gov.br/atf/seg/SEGf_AcessarFuncao.jsp?cdFuncao=FIS_1410";
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "AC")
                {
                    urlDanfe = "http://sefaznet.ac.gov.br/nfce/consulta.xhtml";
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "AL")
                {
                    urlDanfe = "http://nfce.sefaz.al.gov.br/consultaNFCe.htm";
                }
                else
                {
                    urlDanfe = _dadosDanfe.UrlAutorizacao.Substring(0, _dadosDanfe.UrlAutorizacao.IndexOf("?"));
                }

                // A non-empty UrlAutorizacaoChave replaces whatever the UF branches chose.
                if (!string.IsNullOrEmpty(_dadosDanfe.UrlAutorizacaoChave))
                    urlDanfe = _dadosDanfe.UrlAutorizacaoChave;
            }

            _p_UrlDanfe.Value = urlDanfe;
            // The access key is set in every case, whether or not a URL was found.
            _p_Chave.Value = _danfeDataSet.NFe[0].chave;
        }

        #endregion

        #region Ambiente de Homologacao
        /// <summary>
        /// Prints the homologation notice when tpAmb is "2"; for any other value, DivisaoXI is
        /// hidden.
        /// </summary>
        private void DivisaoXI_BeforePrint(object sender, EventArgs e)
        {
            if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
            {
                _p_AmbHomol.Value = "EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL" + Environment.NewLine;
                return;
            }

            DivisaoXI.Visible = false; // desiste de mostrar
        }
        #endregion

        #region Consumidor e chave de acesso
        private void DivisaoXII_BeforePrint(object sender, EventArgs e)
        {
            // The QR code receives the full UrlAutorizacao, including its query string, unlike the
            // trimmed URL in DivisaoX.
            _p_QRCode.Value = _dadosDanfe.UrlAutorizacao;
            _p_InfoConsumidor.Value = GetConsumidorInfo();

            // Any copy type other than Via.Consumidor is labelled "Via Estabelecimento".
            string viaDocumento = _documentCopyType.Equals(Via.Consumidor) ? "Via Consumidor" : "Via Estabelecimento";

            // Dados da NFCe
            _p_InfosNFCe.Value =
                "NFC-e nº " + _danfeDataSet.NFe[0].nNF + " Série " +
                _danfeDataSet.NFe[0].serie + " " +
                _danfeDataSet.NFe[0].dEmi.FormatToDateTimeString() + "\n" + viaDocumento;

            // In contingency (tpEmis "9" or "4"), the protocol and receipt-time labels are hidden.
            // In any other case, those are filled and the pending-authorisation label is hidden,
            // so exactly one of the two groups shows.
            if (_danfeDataSet.NFe[0].tpEmis.Equals("9") ||
                _danfeDataSet.NFe[0].tpEmis.Equals("4"))
            {
                // This assigns rather than appends, so preparing the report more than once does
                // not repeat the text.
                _p_MsgFiscal.Value = "EMITIDA EM CONTINGÊNCIA";
                lblNumProt.Visible = false;
                lblDtHrReceb.Visible = false;
            }
            else
            {
                _p_NumProt.Value = "Protocolo de autorização: " + _danfeDataSet.NFe[0].nProt;
                _p_DtHrRecebimento.Value = _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
                lblPendenteAut.Visible = false;
            }
        }

        #endregion

        #region Informações adicionais
        /// <summary>
        /// Fills three optional blocks independently; each one hides only its own label when it has
        /// nothing to show.
        /// </summary>
        private void DivisaoXIII_BeforePrint(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_dadosDanfe.Mensagem))
            {
                // Pipes become line breaks, so "Obrigado|Volte sempre" prints on two lines; Trim
                // drops leading and trailing whitespace.
                _p_MsgImpressao.Value = _dadosDanfe.Mensagem.Replace("|", "\n").Trim();
            }
            else
            {
                lblMsgImpress.Visible = false;
            }

            // The federal tax line appears only when vTotTrib parses to a value above zero under
            // the current culture.
            if (Convert.ToDecimal(_danfeDataSet.total[0].vTotTrib) > 0)
            {
                _p_LeiDilma.Value =
                    "Informação dos Tributos Totais Incidentes (Lei Federal 12.741 /2012). R$ " + _danfeDataSet.total[0].vTotTrib;
            }
            else
            {
                lblLeiDilma.Visible = false;
            }

            if (_danfeDataSet.NFe[0].tpEmis.Equals("9") ||
                _danfeDataSet.NFe[0].tpEmis.Equals("4"))
            {
                // In contingency, combines the justification and contingency date from infAd row
                // 0.
                _p_InfoComplement.Value = _danfeDataSet.infAd[0].xJust + ", na data " + _danfeDataSet.infAd[0].dhCont + Environment.NewLine;
            }
            else
            {
                lblInfoCompl.Visible = false;
            }
        }

        #endregion

        #region OUTROS METODOS
        /// <summary>
        /// A non-empty "entrega" tag in the raw XML takes priority: delivery details are printed
        /// instead of the consumer data.
        /// </summary>
        private string GetConsumidorInfo()
        {
            var infoEntrega = UtilDanfeGenerator.GetConteudoTag(_dadosDanfe.Xml, "entrega");

            if (infoEntrega.Length > 0)
            {
                return NFCeCommon.GetInfoEntrega(infoEntrega);
            }

            return NFCeCommon.GetInfoConsumidor(_danfeDataSet);
        }
        #endregion

        /// <summary>
        /// Must be called before Prepare, because DivisaoXII_BeforePrint reads the value while the
        /// page prints.
        /// </summary>
        public void SetDocumentCopyType(Via documentCopyType)
        {
            _documentCopyType = documentCopyType;
        }

        private void PageFooter_BeforePrint(object sender, EventArgs e)
        {
            // When ImprimeRodape is false, PageFooter is hidden.
            if (!_dadosDanfe.ImprimeRodape)
            {
                PageFooter.Visible = false;
            }
        }

        private void NFCeEcologica_StartPage(object sender, EventArgs e)
        {
            InitializeParameters();
        }

        /// <summary>
        /// Looks up each parameter by its name in the layout; the handlers write only to the fields
        /// filled here.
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
        }
    }
}
