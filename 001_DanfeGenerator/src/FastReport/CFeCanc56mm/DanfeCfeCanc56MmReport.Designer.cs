using System;
using System.Drawing;
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.CFeCanc56mm
{
    public class DanfeCfeCanc56MmReport : global::FastReport.DanfeCfeCanc56Mm
    {
        private readonly DadosDanfe _dadosDanfe;
        private readonly DanfeDataSet _danfeDataSet;

        #region Parameters
        private global::FastReport.Data.Parameter _p_Barcode;
        private global::FastReport.Data.Parameter _p_Barcode2;
        private global::FastReport.Data.Parameter _p_ChaveAutorizacao1;
        private global::FastReport.Data.Parameter _p_ChaveAutorizacao2;
        private global::FastReport.Data.Parameter _p_ChaveAutorizacaoCanc1;
        private global::FastReport.Data.Parameter _p_ChaveAutorizacaoCanc2;
        private global::FastReport.Data.Parameter _p_CupomCancelado;
        private global::FastReport.Data.Parameter _p_DocCPF;
        private global::FastReport.Data.Parameter _p_DtEmi;
        private global::FastReport.Data.Parameter _p_DtEmiCanc;
        private global::FastReport.Data.Parameter _p_EnderEmit;
        private global::FastReport.Data.Parameter _p_InfosEmit;
        private global::FastReport.Data.Parameter _p_nNF;
        private global::FastReport.Data.Parameter _p_NomeAppMobileUF;
        private global::FastReport.Data.Parameter _p_NomeAppMobileUFCanc;
        private global::FastReport.Data.Parameter _p_QRCode;
        private global::FastReport.Data.Parameter _p_QRCode2;
        private global::FastReport.Data.Parameter _p_RazaoSocial;
        private global::FastReport.Data.Parameter _p_SerieSAT;
        private global::FastReport.Data.Parameter _p_SerieSATCanc;
        private global::FastReport.Data.Parameter _p_TotalNF;
        private global::FastReport.Data.Parameter _p_xFant;
        private global::FastReport.Data.Parameter _p_xNome;
        # endregion Parameters
        
        private void CFeCanc56mm_StartPage(object sender, EventArgs e)
        {
            InitializeParameters();
        }

        private void DivisaoCodBarras_BeforePrint(object sender, EventArgs e)
        {
            if (_dadosDanfe.OcultarCodigoDeBarras)
                DivisaoCodBarras.Visible = false;
            else
                _p_Barcode.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
        }

        private void DivisaoCodBarrasII_BeforePrint(object sender, EventArgs e)
        {
            if (_dadosDanfe.OcultarCodigoDeBarras)
                DivisaoCodBarrasII.Visible = false;
            else
                _p_Barcode2.Value = _danfeDataSet.NFe[1].chave.Replace(" ", "");
        }

        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            var strNumeroNota = string.Empty;

            switch (_danfeDataSet.NFe[0].tpAmb)
            {
                case "2":
                    strNumeroNota = "000000";
                    break;
                case "1":
                    strNumeroNota = _danfeDataSet.NFe[0].nNF;
                    break;
            }

            _p_nNF.Value = strNumeroNota;
        }

        private void DivisaoII_BeforePrint(object sender, EventArgs e)
        {
            if (_danfeDataSet.NFe[0].tpAmb != "2")
                DivisaoII.Visible = false;
        }

        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {            
            if (!string.IsNullOrWhiteSpace(_danfeDataSet.dest[0].CPF))
                _p_DocCPF.Value = $"CPF/CNPJ do Consumidor: {_danfeDataSet.dest[0].CPF}";
            else
                lblDocCPF.Visible = false;

            if (!string.IsNullOrWhiteSpace(_danfeDataSet.dest[0].xNome))
                _p_RazaoSocial.Value = $"Razão Social/Nome: {_danfeDataSet.dest[0].xNome}";
            else
                lblRazaoSocial.Visible = false;
            
            _p_TotalNF.Value = _danfeDataSet.total[0].vNF;
        }

        private void DivisaoIV_BeforePrint(object sender, EventArgs e)
        {
            _p_SerieSAT.Value = "SAT No. " + _danfeDataSet.NFe[0].nSerieSAT;
            _p_DtEmi.Value = _danfeDataSet.NFe[0].dEmi;
            _p_ChaveAutorizacao1.Value = _danfeDataSet.NFe[0].chave;
        }

        private void DivisaoV_BeforePrint(object sender, EventArgs e)
        {
            _p_QRCode.Value = _dadosDanfe.UrlAutorizacao;
            _p_NomeAppMobileUF.Value = $"Consulte o QR Code pelo aplicativo '{_dadosDanfe.NomeAppMobileUF}', disponível na AppStore (Apple) e PlayStore (Android)";
        }

        private void DivisaoVI_BeforePrint(object sender, EventArgs e)
        {
            _p_SerieSATCanc.Value = "SAT No. " + _danfeDataSet.NFe[1].nSerieSAT;
            _p_DtEmiCanc.Value = _danfeDataSet.NFe[1].dEmi;
            _p_ChaveAutorizacaoCanc1.Value = _danfeDataSet.NFe[1].chave;
        }

        private void DivisaoVII_BeforePrint(object sender, EventArgs e)
        {
            _p_QRCode2.Value = _dadosDanfe.UrlCancelamento;
            _p_NomeAppMobileUFCanc.Value = $"Consulte o QR Code pelo aplicativo '{_dadosDanfe.NomeAppMobileUF}', disponível na AppStore (Apple) e PlayStore (Android)";
        }

        private void DivisaoVIII_BeforePrint(object sender, EventArgs e)
        {
            var strCupomCancelado = _danfeDataSet.NFe[0].tpAmb == "2" ? "000000" : _danfeDataSet.NFe[0].chave.Replace(" ", "").Substring(31, 6);
            _p_CupomCancelado.Value = $"Extrato Cancelado {strCupomCancelado}";
        }

        private void InitializeParameters()
        {
            _p_xFant = Report.GetParameterByName("p_xFant");
            _p_xNome = Report.GetParameterByName("p_xNome");
            _p_EnderEmit = Report.GetParameterByName("p_EnderEmit");
            _p_InfosEmit = Report.GetParameterByName("p_InfosEmit");
            _p_nNF = Report.GetParameterByName("p_nNF");
            _p_DocCPF = Report.GetParameterByName("p_DocCPF");
            _p_RazaoSocial = Report.GetParameterByName("p_RazaoSocial");
            _p_TotalNF = Report.GetParameterByName("p_TotalNF");

            _p_SerieSAT = Report.GetParameterByName("p_SerieSAT");
            _p_DtEmi = Report.GetParameterByName("p_DtEmi");
            _p_ChaveAutorizacao1 = Report.GetParameterByName("p_ChaveAutorizacao1");
            _p_ChaveAutorizacao2 = Report.GetParameterByName("p_ChaveAutorizacao2");
            _p_Barcode = Report.GetParameterByName("p_Barcode");
            _p_QRCode = Report.GetParameterByName("p_QRCode");
            _p_NomeAppMobileUF = Report.GetParameterByName("p_NomeAppMobileUF");

            _p_SerieSATCanc = Report.GetParameterByName("p_SerieSATCanc");
            _p_DtEmiCanc = Report.GetParameterByName("p_DtEmiCanc");
            _p_ChaveAutorizacaoCanc1 = Report.GetParameterByName("p_ChaveAutorizacaoCanc1");
            _p_ChaveAutorizacaoCanc2 = Report.GetParameterByName("p_ChaveAutorizacaoCanc2");
            _p_Barcode2 = Report.GetParameterByName("p_Barcode2");
            _p_QRCode2 = Report.GetParameterByName("p_QRCode2");
            _p_NomeAppMobileUFCanc = Report.GetParameterByName("p_NomeAppMobileUFCanc");

            _p_CupomCancelado = Report.GetParameterByName("p_CupomCancelado");
        }

        private void LogoCabecalho_BeforePrint(object sender, EventArgs e)
        {
            if (_dadosDanfe.LogoBinary != null &&_dadosDanfe.LogoBinary.Length > 0)
                logoCabecalho.Image = new Bitmap(new System.IO.MemoryStream(_dadosDanfe.LogoBinary));
        }

        private void PageFooter_BeforePrint1(object sender, EventArgs e)
        {
            if (!_dadosDanfe.ImprimeRodape)
                PageFooter.Visible = false;
        }

        private void PageHeader_BeforePrint(object sender, EventArgs e)
        {
            _p_xFant.Value = _danfeDataSet.emit[0].xFant;
            _p_xNome.Value = _danfeDataSet.emit[0].xNome;
            _p_EnderEmit.Value = _danfeDataSet.emit[0].xLgr + ", " + _danfeDataSet.emit[0].nro + " " + _danfeDataSet.emit[0].xCpl + " " + _danfeDataSet.emit[0].xBairro + " " + _danfeDataSet.emit[0].CEP + " " + _danfeDataSet.emit[0].xMun;
            _p_InfosEmit.Value = "CNPJ " + _danfeDataSet.emit[0].CNPJ + " IE " + _danfeDataSet.emit[0].IE + " IM " + _danfeDataSet.emit[0].IM;
        }

        public DanfeCfeCanc56MmReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe)
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
            _danfeDataSet = danfeDataSet;
            _dadosDanfe = dadosDanfe;
            this.CFeCanc56mm.StartPage += new System.EventHandler(this.CFeCanc56mm_StartPage);
            this.PageHeader.BeforePrint += new System.EventHandler(this.PageHeader_BeforePrint);
            this.DivisaoI.BeforePrint += new System.EventHandler(this.DivisaoI_BeforePrint);
            this.DivisaoII.BeforePrint += new System.EventHandler(this.DivisaoII_BeforePrint);
            this.DivisaoIII.BeforePrint += new System.EventHandler(this.DivisaoIII_BeforePrint);
            this.DivisaoIV.BeforePrint += new System.EventHandler(this.DivisaoIV_BeforePrint);
            this.DivisaoCodBarras.BeforePrint += new System.EventHandler(this.DivisaoCodBarras_BeforePrint);
            this.DivisaoV.BeforePrint += new System.EventHandler(this.DivisaoV_BeforePrint);
            this.DivisaoVI.BeforePrint += new System.EventHandler(this.DivisaoVI_BeforePrint);
            this.DivisaoCodBarrasII.BeforePrint += new System.EventHandler(this.DivisaoCodBarrasII_BeforePrint);
            this.DivisaoVII.BeforePrint += new System.EventHandler(this.DivisaoVII_BeforePrint);
            this.DivisaoVIII.BeforePrint += new System.EventHandler(this.DivisaoVIII_BeforePrint);
            this.PageFooter.BeforePrint += new System.EventHandler(this.PageFooter_BeforePrint1);
            this.logoCabecalho.BeforePrint += new System.EventHandler(this.LogoCabecalho_BeforePrint);
        }
    }
}
