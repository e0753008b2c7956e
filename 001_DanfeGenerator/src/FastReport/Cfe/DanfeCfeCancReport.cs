/*
 * Fills the FastReport cancellation receipt template from a DanfeDataSet and display options in
 * DadosDanfe. The constructor stores both inputs and subscribes a handler to each band's
 * BeforePrint and to the page's StartPage. When a page starts, the Parameter fields are looked up
 * by name. Each band handler then writes values into those parameters just before the band
 * renders. Handlers read NFe[0] for the authorized sale and NFe[1] for its cancellation, so the
 * dataset needs both rows.
 */
using System;
using System.Drawing;
using System.Globalization;
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using FastReport.Data;
using System.IO;

namespace DanfeGenerator.FastReport.Cfe
{

    /// <summary>
    /// Subclass of the designed report, so the bands, pictures and footer used below come from the
    /// template.
    /// </summary>
    public class DanfeCfeCancReport : global::FastReport.DanfeCfeCanc
    {

        /// <summary>
        /// Options that decide which parts print (barcodes, footer, logo) and supply the QR code
        /// URLs.
        /// </summary>
        private readonly DadosDanfe _dadosDanfe;
        /// <summary>
        /// Source rows for every printed value; the handlers index emit, dest, total and NFe
        /// directly.
        /// </summary>
        private readonly DanfeDataSet _danfeDataSet;

        /// <summary>
        /// All parameter fields stay null until InitializeParameters runs on page start, so every
        /// BeforePrint handler depends on that event firing first.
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
        ///     Construtor da classe DanfeCfeCancReport.
        /// </summary>
        /// <param name="danfeDataSet">Informacoes</param>
        /// <param name="dadosDanfe">Customizacoes</param>
        public DanfeCfeCancReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe)
        {
            // Sets the default culture for threads that have not set their own, not only the
            // current one, so it reaches beyond this report.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();

            _danfeDataSet = danfeDataSet;
            _dadosDanfe = dadosDanfe;

            // StartPage is what fills the parameter fields; without it the band handlers would hit
            // null parameters.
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

        /// <summary>
        /// When the barcode is hidden, the whole band is switched off and the parameter is left
        /// unset.
        /// </summary>
        private void DivisaoCodBarras_BeforePrint(object sender, EventArgs e)
        {
            if (_dadosDanfe.OcultarCodigoDeBarras)
            {
                DivisaoCodBarras.Visible = false;
            }
            else
            {
                // Uses the cancellation row's key with spaces stripped, e.g. "3519 0112" becomes
                // "35190112".
                _p_barCodeCanc.Value = _danfeDataSet.NFe[1].chave.Replace(" ", "");
            }
        }

        /// <summary>
        /// Copies the issuer header and address from the first emit row; at least one row must
        /// exist.
        /// </summary>
        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            _p_emitCNPJ.Value = _danfeDataSet.emit[0].CNPJ.FormatCNPJ();
            _p_emitxFant.Value = _danfeDataSet.emit[0].xFant;
            _p_emitxNome.Value = _danfeDataSet.emit[0].xNome;
            _p_emitCNPJ.Value = _danfeDataSet.emit[0].CNPJ;
            _p_emitIE.Value = _danfeDataSet.emit[0].IE;
            _p_emitIM.Value = _danfeDataSet.emit[0].IM;
            _p_enderEmitxLgr.Value = _danfeDataSet.emit[0].xLgr;
            _p_enderEmitnro.Value = _danfeDataSet.emit[0].nro;
            _p_enderEmitxCpl.Value = _danfeDataSet.emit[0].xCpl;
            _p_enderEmitxBairro.Value = _danfeDataSet.emit[0].xBairro;
            _p_enderEmitxMun.Value = _danfeDataSet.emit[0].xMun;
            _p_enderEmitCEP.Value = _danfeDataSet.emit[0].CEP;
        }

        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {
            // Fills the authorization footer from the sale row (NFe[0]).
            _p_ideNserieSAT.Value = _danfeDataSet.NFe[0].nSerieSAT;
            _p_footerDateHour.Value = _danfeDataSet.NFe[0].dEmi;
            _p_chaveConsultaAut.Value = _danfeDataSet.NFe[0].chave;
        }

        private void DivisaoIIpartI_BeforePrint(object sender, EventArgs e)
        {

            // With tpAmb "2" the number prints as "000000" and with "1" as nNF. Any other value
            // leaves it empty, so the text becomes "Extrato  CUPOM..." with a double space.
            var nCFe = String.Empty;
            switch (_danfeDataSet.NFe[0].tpAmb)
            {
                case "2":
                    nCFe = "000000";
                    break;
                case "1":
                    nCFe = _danfeDataSet.NFe[0].nNF;
                    break;
            }

            _p_numCupDesc.Value = $"Extrato {nCFe} CUPOM FISCAL ELETRÔNICO - SAT CANCELAMENTO";
        }

        private void DivisaoIIpartIII_BeforePrint(object sender, EventArgs e)
        {
            // Consumer data and total come from the first dest and total rows, so both tables need
            // a row.
            _p_idConsumidor.Value = _danfeDataSet.dest[0].CPF;
            _p_destxNome.Value = _danfeDataSet.dest[0].xNome;
            _p_totValue.Value = _danfeDataSet.total[0].vNF;
        }

        private void DivisaoIV_BeforePrint(object sender, EventArgs e)
        {
            //Retiro os espaçamentos da Chave da NF-e
            if (_dadosDanfe.OcultarCodigoDeBarras)
            {
                DivisaoIV.Visible = false;
            }
            else
            {
                _p_barCodeAut.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
            }
        }

        private void DivisaoQRCode_BeforePrint(object sender, EventArgs e)
        {
            // Unlike the other values, both QR codes take their content from DadosDanfe URLs
            // rather than from the dataset.
            _p_QRCodeCanc.Value = _dadosDanfe.UrlCancelamento;
        }

        private void DivisaoQRCodeMsg_BeforePrint(object sender, EventArgs e)
        {
            // When no app name is given, the message parameter keeps whatever value it already
            // had.
            if (!string.IsNullOrEmpty(_dadosDanfe.NomeAppMobileUF))
            {
                _p_MsgQRCode.Value = $"Consulte o QR Code pelo aplicativo {_dadosDanfe.NomeAppMobileUF}, disponível na AppStore (Apple) e PlayStore (Android)";
            }
        }

        private void DivisaoRodapeInf_BeforePrint(object sender, EventArgs e)
        {
            // The serial number still comes from NFe[0], but the date and query key come from the
            // cancellation row NFe[1]. This handler sets the same serial parameter as
            // DivisaoIII_BeforePrint.
            _p_ideNserieSAT.Value = _danfeDataSet.NFe[0].nSerieSAT;
            _p_DateHourCanc.Value = _danfeDataSet.NFe[1].dEmi;
            _p_chaveConsultaCanc.Value = _danfeDataSet.NFe[1].chave;
        }

        private void DivisaoV_BeforePrint(object sender, EventArgs e)
        {
            _p_QRCodeAut.Value = _dadosDanfe.UrlAutorizacao;
        }

        /// <summary>
        /// Each name must match a parameter defined in the report template. It runs on every page
        /// start and fetches the template's parameter objects again.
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
            // A null or empty LogoBinary keeps the template's own image.
            if (_dadosDanfe.LogoBinary != null && _dadosDanfe.LogoBinary.Length > 0)
            {
                // The stream is not disposed because a GDI+ Bitmap created from a stream needs it
                // open for the image's lifetime.
                var logoStream = new MemoryStream(_dadosDanfe.LogoBinary);
                logoCabecalho.Image = new Bitmap(logoStream);
            }
        }

        private void Page_StartPage(object sender, EventArgs e)
        {
            InitializeParameters();
        }

        private void PageFooter1_BeforePrint(object sender, EventArgs e)
        {
            // The footer band is hidden unless ImprimeRodape is true; it has no values to fill
            // otherwise.
            if (!_dadosDanfe.ImprimeRodape)
            {
                PageFooter1.Visible = false;
            }
        }

    }

}
