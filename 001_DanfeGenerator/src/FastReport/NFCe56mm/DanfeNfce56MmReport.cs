/*
 * Fills a 56 mm NFC-e receipt layout from a DanfeDataSet and the DadosDanfe input by handling the
 * report's events. The constructor attaches a handler to the page start, to the BeforePrint of
 * each band and to the product table's ManualBuild. The page-start handler looks up the named
 * report parameters, and each band handler then writes values into those parameters or hides its
 * band. The band handlers therefore rely on the page start having run first. SetDocumentCopyType
 * has to be called before Prepare so the number and series line names the right copy.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DanfeGenerator.Common;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;
using FastReport;
using FastReport.Data;

namespace DanfeGenerator.FastReport.NFCe56mm
{
    internal class DanfeNfce56MmReport : global::FastReport.DanfeNfeVarejo56Mm
    {
        private readonly DadosDanfe _dadosDanfe;
        private readonly DanfeDataSet _danfeDataSet;
        private readonly Models.Formato _formato;
        private readonly NFCeCommon _nfceCommon;
        private readonly UtilDanfeGenerator _utilDanfeGenerator;
        /// <summary>
        /// Not readonly because the caller changes it between Prepare runs when both copies go into
        /// one report.
        /// </summary>
        private Via _documentCopyType;

        #region Parameters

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

        #endregion

        public DanfeNfce56MmReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe, Models.Formato formato)
        {
            // Sets the default thread culture for the whole application, not only for this report,
            // before any value is converted or formatted.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
            _dadosDanfe = dadosDanfe;
            _danfeDataSet = danfeDataSet;
            _formato = formato;
            _nfceCommon = new NFCeCommon();
            _utilDanfeGenerator = new UtilDanfeGenerator();

            // Only attaches handlers here; no data is read until the report is prepared.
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
            DivisaoXI.BeforePrint += DivisaoXI_BeforePrint;
            DivisaoXIII.BeforePrint += DivisaoXIII_BeforePrint;
            DivisaoInfoAdcII.BeforePrint += DivisaoInfoAdcII_BeforePrint;
            PageFooter.BeforePrint += PageFooter_BeforePrint;
            Table1.ManualBuild += Table1_ManualBuild;
            imgRodape.BeforePrint += ImgRodape_BeforePrint;
        }

        #region Divisões da Nota

        private void ImgRodape_BeforePrint(object sender, EventArgs e)
        {
            // Only a non-empty logo replaces the footer image; a null or zero-length array leaves
            // the image from the layout as it is.
            if (_dadosDanfe.LogoBinary != null && _dadosDanfe.LogoBinary.Length != 0)
            {
                var stream = new MemoryStream(_dadosDanfe.LogoBinary);

                imgRodape.Image = new Bitmap(stream);
            }
        }

        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            // Both values come from the first emitter row only, so at least one emit row is
            // expected.
            _p_CNPJxNome.Value = "CNPJ: " + _danfeDataSet.emit[0].CNPJ + " " + _danfeDataSet.emit[0].xNome;
            _p_Endereco.Value = _danfeDataSet.emit[0].xLgr + ", " + _danfeDataSet.emit[0].nro + " " + _danfeDataSet.emit[0].xCpl;
        }

        private void DivisaoII_BeforePrint(object sender, EventArgs e)
        {
            // Visibility is set in both branches, so the decision is made afresh each time the
            // band prints.
            string tpEmis = _danfeDataSet.NFe[0].tpEmis;

            //EPEC, ou Contingencia Offline, exibe mensagem abaixo:
            if (tpEmis == "9" || tpEmis == "4")
                DivisaoII.Visible = true;
            else
                DivisaoII.Visible = false;
        }

        private void DivisaoInfoAdcII_BeforePrint(object sender, EventArgs e)
        {
            // A message that is null, empty or only whitespace leaves both the band's visibility
            // and the parameter untouched.
            if (!string.IsNullOrEmpty(_dadosDanfe.ImpDestConsumidor) && !string.IsNullOrWhiteSpace(_dadosDanfe.ImpDestConsumidor))
            {
                DivisaoInfoAdcII.Visible = true;
                _p_MsgDestConsumidor.Value = _dadosDanfe.ImpDestConsumidor;
            }
        }

        private void DivisaoIX_BeforePrint(object sender, EventArgs e)
        {
            // A tpAmb of "2" fills the homologation notice, any other value hides its label
            // instead, and the QR code parameter is filled from UrlAutorizacao either way.
            if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
                _p_AmbHomol.Value = "EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL" + Environment.NewLine;
            else
                lblAmbHomol.Visible = false;

            //Adicionando QRCode
            _p_QRCode.Value = _dadosDanfe.UrlAutorizacao;
        }

        private void DivisaoV_BeforePrint(object sender, EventArgs e)
        {
            // The item count is the number of product rows, not a sum of their quantities.
            _p_QtdeItens.Value = _danfeDataSet.prod.Count;

            _p_VlrTotal.Value = _danfeDataSet.total[0].vProd;
            // Discount and other charges are found by their exact description text in SubTotais;
            // when no entry matches, the parameter becomes null.
            _p_Desconto.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto R$")?.Valor;
            _p_VlrOutros.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor outros (+) R$")?.Valor;
        }

        private void DivisaoVI_BeforePrint(object sender, EventArgs e)
        {
            var url = string.Empty;

            // With an empty UrlAutorizacao the whole address choice is skipped, and p_UrlDanfe
            // keeps whatever value it held before.
            if (!string.IsNullOrEmpty(_dadosDanfe.UrlAutorizacao))
            {
                // AM, SP and RR get a fixed address chosen by tpAmb, RJ, PB, AC and AL get one
                // address for any environment, and every other state uses UrlAutorizacao cut
                // before its first '?', so a value of the form A?B yields A.
                if (_danfeDataSet.emit[0].UF.ToUpper() == "AM")//Amazonas
                {
                    if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
                        url = "http://homnfce.sefaz.am.gov.br/nfceweb/formConsulta.do";
                    else
                        url = "http://sistemas.sefaz.am.gov.br/nfceweb/formConsulta.do";
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "SP")//São Paulo
                {
                    if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
                        url = "https://www.homologacao.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaPublica.aspx";
                    else
                        url = "https://www.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaPublica.aspx";
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "RR")//Roraima
                {
                    if (_danfeDataSet.NFe[0].tpAmb.Equals("2"))
                        url = "http://200.174.88.103:8080/nfce/servlet/wp_consulta_nfce";
                    else
                        url = "https://www.sefaz.rr.gov.br/nfce/servlet/wp_consulta_nfce";
                }
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "RJ")
                    url = "http://nfce.fazenda.rj.gov.br/consulta";
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "PB")//Paraíba
                    url = "https://www5.receita.pb.gov.br/atf/seg/SEGf_AcessarFuncao.jsp?cdFuncao=FIS_1410";
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "AC")//Acre
                    url = "http://sefaznet.ac.gov.br/nfce/consulta.xhtml";
                else if (_danfeDataSet.emit[0].UF.ToUpper() == "AL")//Alagoas
                    url = "http://nfce.sefaz.al.gov.br/consultaNFCe.htm";
                else
                    url = _dadosDanfe.UrlAutorizacao.Substring(0, _dadosDanfe.UrlAutorizacao.IndexOf("?"));

                // A non-empty UrlAutorizacaoChave replaces whatever address was chosen above,
                // whatever the state.
                if (!string.IsNullOrEmpty(_dadosDanfe.UrlAutorizacaoChave))
                    url = _dadosDanfe.UrlAutorizacaoChave;

                _p_UrlDanfe.Value = url;
            }

            _p_Consumidor.Value = GetConsumidorInfo();
            _p_Chave.Value = _danfeDataSet.NFe[0].chave;
            // Example: with Via.Consumidor set, the line reads "NFC-e nº <nNF> Série <serie>
            // <date> Via Consumidor"; any other Via value appends " Via Estabelecimento" instead.
            _p_NumSerieNF.Value = "NFC-e nº " + _danfeDataSet.NFe[0].nNF + " Série " + _danfeDataSet.NFe[0].serie + " " + _danfeDataSet.NFe[0].dEmi.FormatToDateTimeString();
            _p_NumSerieNF.Value += _documentCopyType.Equals(Via.Consumidor) ? " Via Consumidor" : " Via Estabelecimento";
        }

        private void DivisaoVII_BeforePrint(object sender, EventArgs e)
        {
            // This is the same "9"/"4" test as in DivisaoII, but here contingency only makes the
            // label visible, while any other value hides the whole band.
            var tpEmis = _danfeDataSet.NFe[0].tpEmis;

            //EPEC, ou Contingencia Offline, exibe mensagem abaixo:
            if (tpEmis.Equals("9") || tpEmis.Equals("4"))
            {
                // The message is assigned rather than appended, so it does not build up when the
                // band prints again for another copy.
                _p_MsgFiscal.Value = "EMITIDA EM CONTINGÊNCIA";
                lblMsgFiscal.Visible = true;
            }
            else
                DivisaoVII.Visible = false;
        }

        private void DivisaoVIII_BeforePrint(object sender, EventArgs e)
        {
            // Both the protocol and the receipt time come from the first NFe row, and the time is
            // formatted through FormatToDateTimeString.
            _p_NumProt.Value = "Protocolo de autorização: " + _danfeDataSet.NFe[0].nProt;
            _p_DtRecebimento.Value = _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
        }

        private void DivisaoX_BeforePrint(object sender, EventArgs e)
        {
            var vlrFrete = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Frete R$")?.Valor;

            // A missing "Frete R$" subtotal, or one with an empty value, hides the freight band.
            if (string.IsNullOrEmpty(vlrFrete))
                DivisaoX.Visible = false;
            else
                _p_VlrFrete.Value = vlrFrete;
        }

        private void DivisaoXI_BeforePrint(object sender, EventArgs e)
        {
            decimal vlrRecebido = 0;

            // Resetting both parameters is needed because the loop appends with +=; null
            // concatenates as an empty string, and without the reset a second print of the band
            // would repeat the payment lines.
            _p_detPagtPag.Value = null;
            _p_vPag.Value = null;
            _p_VlrNF.Value = _danfeDataSet.total[0].vNF;

            // Each payment adds one line to the type column and one to the value column, which
            // keeps them aligned row by row, and adds its value to the amount received.
            for (int i = 0; i < _danfeDataSet.pag.Count; i++)
            {
                _p_detPagtPag.Value += _danfeDataSet.pag[i].tPag + Environment.NewLine;
                _p_vPag.Value += _danfeDataSet.pag[i].vPag + Environment.NewLine;

                vlrRecebido += Convert.ToDecimal(_danfeDataSet.pag[i].vPag);
            }

            // Change is the amount received minus vNF: payments of 50 and 30 against a vNF of 70
            // give 10, which is shown as troco, while a result of 0 or less hides DivisaoXII.
            vlrRecebido -= Convert.ToDecimal(_danfeDataSet.total[0].vNF);

            if (vlrRecebido > 0.00m)
                _p_Troco.Value = vlrRecebido.ToString();
            else
                DivisaoXII.Visible = false;
        }

        private void DivisaoXIII_BeforePrint(object sender, EventArgs e)
        {
            // The tax sentence is set only when vTotTrib is positive; otherwise p_LeiDilma is left
            // as it was, while infCpl always comes from the first infAd row.
            if (Convert.ToDecimal(_danfeDataSet.total[0].vTotTrib) > 0.00m)
                _p_LeiDilma.Value = "Informação dos Tributos Totais Incidentes (Lei Federal 12.741 /2012). R$ " + _danfeDataSet.total[0].vTotTrib;

            _p_InfoCompl.Value = _danfeDataSet.infAd[0].infCpl;
        }

        #endregion

        #region Outros

        private string GetConsumidorInfo()
        {
            // A non-empty entrega tag in the XML takes precedence, so delivery data is shown
            // instead of the consumer data from the data set.
            var infoEntrega = UtilDanfeGenerator.GetConteudoTag(_dadosDanfe.Xml, "entrega");

            if (infoEntrega.Length > 0)
                return NFCeCommon.GetInfoEntrega(infoEntrega);

            return NFCeCommon.GetInfoConsumidor(_danfeDataSet);
        }

        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {
            // Only the Resumido format hides this band; any other format keeps the visibility
            // given by the layout.
            if (_formato.Equals(Models.Formato.Resumido))
            {
                DivisaoIII.Visible = false;
            }
        }

        private void DivisaoIV_BeforePrint(object sender, EventArgs e)
        {
            // Same rule as DivisaoIII: Resumido hides the band and other formats leave it alone.
            if (_formato.Equals(Models.Formato.Resumido))
            {
                DivisaoIV.Visible = false;
            }
        }

        private void NFCe56mm_StartPage(object sender, EventArgs e)
        {
            // The band handlers read the parameter fields, which stay null until this lookup runs,
            // so it has to happen at page start before those handlers fire.
            InitializeParameters();
        }

        /// <summary>
        /// The value is read when DivisaoVI prints, so it must be set before Prepare, and changing
        /// it between two Prepare calls labels each copy differently.
        /// </summary>
        public void SetDocumentCopyType(Via documentCopyType)
        {
            _documentCopyType = documentCopyType;
        }

        private void InitializeParameters()
        {
            // Each name has to match a parameter defined in the report layout.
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
        }

        private void PageFooter_BeforePrint(object sender, EventArgs e)
        {
            // The footer is hidden only when ImprimeRodape is false; otherwise the layout's
            // visibility stands.
            if (!_dadosDanfe.ImprimeRodape)
                PageFooter.Visible = false;
        }

        private void Table1_ManualBuild(object sender, EventArgs e)
        {
            // For each product the row parameters are set first, and then table rows 0 and 1 are
            // printed with all their columns, so every product takes two rows: 3 products give 6
            // rows.
            for (int i = 0; i < _danfeDataSet.prod.Count; i++)
            {
                _p_cProd.Value = _danfeDataSet.prod[i].cProd;
                _p_xProd.Value = _danfeDataSet.prod[i].xProd;
                // The quantity is formatted by FormatQuantity and followed by a space and the unit
                // from uTrib.
                _p_qTrib.Value = _danfeDataSet.prod[i].qTrib.FormatQuantity() + " " + _danfeDataSet.prod[i].uTrib;
                _p_VlrUnit.Value = _danfeDataSet.prod[i].vUnit;
                _p_vTotal.Value = _danfeDataSet.prod[i].vTotal;

                Table1.PrintRow(0);
                Table1.PrintColumns();
                Table1.PrintRow(1);
                Table1.PrintColumns();
            }
        }
        #endregion
    }
}
