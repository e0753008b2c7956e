/*
 * Fills a 56 mm CF-e-SAT receipt layout, inherited from a FastReport designer class, from a
 * DanfeDataSet and DadosDanfe options. The constructor stores the inputs and subscribes one
 * handler per band. At each page start InitializeParameters resolves the report parameters into
 * the _p_ fields. Each band's BeforePrint then copies values, mostly from row 0 of a data table,
 * into those parameters or hides the band. Table1 is built by hand with two rows per product, and
 * Formato.Resumido replaces the item table and the DivisaoV band with the DivisaoIV total.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace DanfeGenerator.FastReport.CFe56mm
{
    /// <summary>
    /// Relatório do CF-e-SAT de 56mm de colunas
    /// </summary>
    internal class DanfeCfe56MmReport : global::FastReport.DanfeCfe56Mm
    {
        #region Private Fields
        /// <summary>
        /// Display options (logo, footer, barcode, QR code text, messages), the receipt data, and
        /// the choice between full and summary layout.
        /// </summary>
        private readonly DadosDanfe _dadosDanfe;
        private readonly DanfeDataSet _danfeDataSet;
        private readonly Formato _formato;

        /// <summary>
        /// Handles to the report parameters, all null until InitializeParameters runs at page
        /// start; every band handler writes through them.
        /// </summary>
        private global::FastReport.Data.Parameter _p_Barcode;
        private global::FastReport.Data.Parameter _p_Chave;
        private global::FastReport.Data.Parameter _p_CPFConsumidor;
        private global::FastReport.Data.Parameter _p_cProd;
        private global::FastReport.Data.Parameter _p_DateHourEmit;
        private global::FastReport.Data.Parameter _p_Descricao;
        private global::FastReport.Data.Parameter _p_DescSubtot;
        private global::FastReport.Data.Parameter _p_Destinatario;
        private global::FastReport.Data.Parameter _p_Endereco;
        private global::FastReport.Data.Parameter _p_EnderecoEntrega;
        private global::FastReport.Data.Parameter _p_InfoComplementar;
        private global::FastReport.Data.Parameter _p_InfosEmit;
        private global::FastReport.Data.Parameter _p_MsgDestConsumidor;
        private global::FastReport.Data.Parameter _p_NomeAppMobileUF;
        private global::FastReport.Data.Parameter _p_NomeConsumidor;
        private global::FastReport.Data.Parameter _p_NumItem;
        private global::FastReport.Data.Parameter _p_NumNF;
        private global::FastReport.Data.Parameter _p_NumSerieSAT;
        private global::FastReport.Data.Parameter _p_ObsFiscal;
        private global::FastReport.Data.Parameter _p_QRCode;
        private global::FastReport.Data.Parameter _p_qTrib;
        private global::FastReport.Data.Parameter _p_TotalResumido;
        private global::FastReport.Data.Parameter _p_TotDescAcrItem;
        private global::FastReport.Data.Parameter _p_TotTrib;
        private global::FastReport.Data.Parameter _p_tPag;
        private global::FastReport.Data.Parameter _p_uTrib;
        private global::FastReport.Data.Parameter _p_VlrNF;
        private global::FastReport.Data.Parameter _p_VlrSubtot;
        private global::FastReport.Data.Parameter _p_vPag;
        private global::FastReport.Data.Parameter _p_vTotal;
        private global::FastReport.Data.Parameter _p_vTotBrutItens;
        private global::FastReport.Data.Parameter _p_vTotTrib;
        private global::FastReport.Data.Parameter _p_vUnit;
        private global::FastReport.Data.Parameter _p_vValor;
        private global::FastReport.Data.Parameter _p_xFant;
        private global::FastReport.Data.Parameter _p_xNome;
        private global::FastReport.Data.Parameter _p_xProd;
        #endregion

        #region Initialize
        public DanfeCfe56MmReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe, Formato formato)
        {
            // Sets the default culture for threads that have not set their own, so later decimal
            // and date conversions can follow pt-BR; the setting applies application-wide, not
            // just to this report.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
            _dadosDanfe = dadosDanfe;
            _danfeDataSet = danfeDataSet;
            _formato = formato;

            // StartPage has to fire before the band handlers, because they dereference the _p_
            // fields it fills.
            CFe56mm.StartPage += CFe56mm_StartPage;
            PageHeader.BeforePrint += PageHeader_BeforePrint;
            DivisaoI.BeforePrint += DivisaoI_BeforePrint;
            DivisaoII.BeforePrint += DivisaoII_BeforePrint;
            DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
            DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
            // DivisaoV gets two handlers: this one hides it in summary mode, and
            // DivisaoV_BeforePrint, added below, fills the fiscal note.
            DivisaoV.BeforePrint += DivisaoV_BeforePrint1;
            DivisaoVII.BeforePrint += DivisaoVII_BeforePrint;
            DivisaoVIII.BeforePrint += DivisaoVIII_BeforePrint;
            DivisaoV.BeforePrint += DivisaoV_BeforePrint;
            DivisaoX.BeforePrint += DivisaoX_BeforePrint;
            DivisaoXI.BeforePrint += DivisaoXI_BeforePrint;
            DivisaoXII.BeforePrint += DivisaoXII_BeforePrint;
            DivisaoXIII.BeforePrint += DivisaoXIII_BeforePrint;
            DivisaoCodBarras.BeforePrint += DivisaoCodBarras_BeforePrint;
            DivisaoXIV.BeforePrint += DivisaoXIV_BeforePrint;
            DivisaoXV.BeforePrint += DivisaoXV_BeforePrint;
            DivisaoIX.BeforePrint += DivisaoIX_BeforePrint;
            logoCabecalho.BeforePrint += LogoCabecalho_BeforePrint;
            Table1.ManualBuild += Table1_ManualBuild;
            PageFooter1.BeforePrint += PageFooter1_BeforePrint;
        }

        private void CFe56mm_StartPage(object sender, EventArgs e)
        {
            // Parameters are resolved again at every page start; a name missing from the layout
            // throws InvalidOperationException here and stops the report.
            InitializeParameters();
        }

        private void DivisaoCodBarras_BeforePrint(object sender, EventArgs e)
        {
            // When the barcode is suppressed, the band is hidden and its parameter is left
            // untouched.
            if (_dadosDanfe.OcultarCodigoDeBarras)
            {
                DivisaoCodBarras.Visible = false;
                return;
            }

            // The barcode encodes the access key with every space removed, while p_Chave in
            // DivisaoXIII gets the key as stored.
            _p_Barcode.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
        }

        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            string tNF = string.Empty;

            // tpAmb "2" prints six zeros in place of the note number and "1" prints nNF; any other
            // value leaves only "Extrato " with a trailing space.
            switch (_danfeDataSet.NFe[0].tpAmb)
            {
                case "2":
                    tNF = "000000";
                    break;
                case "1":
                    tNF = _danfeDataSet.NFe[0].nNF;
                    break;
            }

            _p_NumNF.Value = "Extrato " + tNF;
        }

        private void DivisaoII_BeforePrint(object sender, EventArgs e)
        {
            // Only the two known tpAmb values change visibility; any other value keeps the
            // layout's setting.
            switch (_danfeDataSet.NFe[0].tpAmb)
            {
                case "2":
                    DivisaoII.Visible = true;
                    break;
                case "1":
                    DivisaoII.Visible = false;
                    break;
            }
        }

        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {
            _p_CPFConsumidor.Value = _danfeDataSet.dest[0].CPF;
            _p_NomeConsumidor.Value = _danfeDataSet.dest[0].xNome;
        }

        private void DivisaoIV_BeforePrint(object sender, EventArgs e)
        {
            // In summary mode the total, parsed from vNF with the current culture, is appended to
            // whatever text the parameter already holds; a null starting value counts as empty in
            // string concatenation. In full mode the band is hidden.
            if (_formato.Equals(Formato.Resumido))
            {
                _p_TotalResumido.Value += Convert.ToDecimal(_danfeDataSet.total[0].vNF).ToString();
            }
            else
            {
                DivisaoIV.Visible = false;
            }
        }

        private void DivisaoIX_BeforePrint(object sender, EventArgs e)
        {
            // The band is only ever made visible here; with a blank message its visibility stays
            // as designed.
            if (!string.IsNullOrEmpty(_dadosDanfe.ImpDestConsumidor) && !string.IsNullOrWhiteSpace(_dadosDanfe.ImpDestConsumidor))
            {
                DivisaoIX.Visible = true;
                _p_MsgDestConsumidor.Value = _dadosDanfe.ImpDestConsumidor;
            }
        }

        private void DivisaoV_BeforePrint(object sender, EventArgs e)
        {
            _p_ObsFiscal.Value = _danfeDataSet.infAd[0].infAdFisco;
        }

        private void DivisaoV_BeforePrint1(object sender, EventArgs e)
        {
            if (_formato.Equals(Formato.Resumido))
            {
                DivisaoV.Visible = false;
            }
        }

        private void DivisaoVII_BeforePrint(object sender, EventArgs e)
        {
            // Subtotal rows are matched by their exact Portuguese Descricao text; a missing row
            // gives null.
            var valorTotBruto = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Total Bruto de Itens")?.Valor;
            var valorDescricaoAcrescimo = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Total de descontos/acréscimos sobre item")?.Valor;

            // isPositive and isPositiveBruto are true for any non-empty, nonzero amount, negatives
            // included. decimal.Parse throws on text that is not a number in the current culture,
            // and spaces are stripped only from the discount/surcharge value.
            var isPositive = !string.IsNullOrEmpty(valorDescricaoAcrescimo)
                && decimal.Parse(valorDescricaoAcrescimo.Replace(" ", string.Empty)) != decimal.Zero;

            var isPositiveBruto = !string.IsNullOrEmpty(valorTotBruto)
                && decimal.Parse(valorTotBruto) != decimal.Zero;

            // Whichever of the discount or surcharge rows comes first supplies the label; when
            // neither exists, both subtotal labels are hidden.
            var descTitle = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto sobre subtotal" ||
                x.Descricao == "Acréscimo sobre subtotal")?.Descricao;

            // Zero or missing amounts print as the literal "0,00".
            if (isPositiveBruto)
            {
                _p_vTotBrutItens.Value = valorTotBruto;
            }
            else
            {
                _p_vTotBrutItens.Value = "0,00";
            }

            if (isPositive)
            {
                _p_TotDescAcrItem.Value = valorDescricaoAcrescimo;
            }
            else
            {
                _p_TotDescAcrItem.Value = "0,00";
            }

            if (!string.IsNullOrEmpty(descTitle))
            {
                var descricaoSubTotal = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == descTitle)?.Valor;
                _p_DescSubtot.Value = descTitle;
                _p_VlrSubtot.Value = descricaoSubTotal;
            }
            else
            {
                lblDescSubtot.Visible = false;
                lblVlrSubtot.Visible = false;
            }
        }

        private void DivisaoVIII_BeforePrint(object sender, EventArgs e)
        {
            _p_VlrNF.Value = _danfeDataSet.total[0].vNF;

            // Each payment appends its type and amount, each followed by a newline, to the
            // parameters' current values. Two payments therefore add two lines to each, and the
            // existing text is kept rather than replaced.
            for (int i = 0; i < _danfeDataSet.pag.Count; i++)
            {
                _p_tPag.Value += _danfeDataSet.pag[i].tPag + "\n";
                _p_vPag.Value += _danfeDataSet.pag[i].vPag + "\n";
            }
        }

        private void DivisaoX_BeforePrint(object sender, EventArgs e)
        {
            _p_ObsFiscal.Value = _danfeDataSet.infAd[0].infAdFisco;
        }

        private void DivisaoXI_BeforePrint(object sender, EventArgs e)
        {
            // Non-empty delivery text shows the band with the recipient name from dest[0];
            // otherwise the band is hidden.
            var entrega = _danfeDataSet.infAd[0].entrega;
            if (!string.IsNullOrEmpty(entrega))
            {
                _p_EnderecoEntrega.Value = entrega;
                _p_Destinatario.Value = _danfeDataSet.dest[0].xNome;
            }
            else
            {
                DivisaoXI.Visible = false;
            }
        }

        private void DivisaoXII_BeforePrint(object sender, EventArgs e)
        {
            _p_InfoComplementar.Value = _danfeDataSet.infAd[0].infCpl;
            _p_TotTrib.Value = _danfeDataSet.total[0].vTotTrib;
        }

        private void DivisaoXIII_BeforePrint(object sender, EventArgs e)
        {
            _p_NumSerieSAT.Value = _danfeDataSet.NFe[0].nSerieSAT;
            _p_DateHourEmit.Value = _danfeDataSet.NFe[0].dEmi;
            _p_Chave.Value = _danfeDataSet.NFe[0].chave;
        }

        private void DivisaoXIV_BeforePrint(object sender, EventArgs e)
        {
            // The QR code takes DadosDanfe.UrlAutorizacao directly rather than a value from the
            // data set.
            _p_QRCode.Value = _dadosDanfe.UrlAutorizacao;
        }

        private void DivisaoXV_BeforePrint(object sender, EventArgs e)
        {
            // With no app name, the parameter keeps whatever value it already had.
            if (!string.IsNullOrEmpty(_dadosDanfe.NomeAppMobileUF))
                _p_NomeAppMobileUF.Value = $"Consulte o QR Code pelo aplicativo \"{_dadosDanfe.NomeAppMobileUF}\", disponível na AppStore (Apple) e PlayStore (Android)";
        }

        private void InitializeParameters()
        {
            // Each lookup throws when its name is absent, so every parameter listed here must
            // exist in the layout, even those in bands that end up hidden.
            _p_xFant = Report.GetParameterByName("p_xFant");
            _p_xNome = Report.GetParameterByName("p_xNome");
            _p_Endereco = Report.GetParameterByName("p_Endereco");
            _p_InfosEmit = Report.GetParameterByName("p_InfosEmit");
            _p_NumNF = Report.GetParameterByName("p_NumNF");
            _p_CPFConsumidor = Report.GetParameterByName("p_CPFConsumidor");
            _p_NomeConsumidor = Report.GetParameterByName("p_NomeConsumidor");
            _p_TotalResumido = Report.GetParameterByName("p_TotalResumido");
            _p_NumItem = Report.GetParameterByName("p_NumItem");
            _p_cProd = Report.GetParameterByName("p_cProd");
            _p_qTrib = Report.GetParameterByName("p_qTrib");
            _p_uTrib = Report.GetParameterByName("p_uTrib");
            _p_vUnit = Report.GetParameterByName("p_vUnit");
            _p_vTotTrib = Report.GetParameterByName("p_vTotTrib");
            _p_vTotal = Report.GetParameterByName("p_vTotal");
            _p_Descricao = Report.GetParameterByName("p_Descricao");
            _p_vValor = Report.GetParameterByName("p_vValor");
            _p_xProd = Report.GetParameterByName("p_xProd");
            _p_vTotBrutItens = Report.GetParameterByName("p_vTotBrutItens");
            _p_TotDescAcrItem = Report.GetParameterByName("p_TotDescAcrItem");
            _p_DescSubtot = Report.GetParameterByName("p_DescSubtot");
            _p_VlrSubtot = Report.GetParameterByName("p_VlrSubtot");
            _p_VlrNF = Report.GetParameterByName("p_VlrNF");
            _p_tPag = Report.GetParameterByName("p_tPag");
            _p_vPag = Report.GetParameterByName("p_vPag");
            _p_ObsFiscal = Report.GetParameterByName("p_ObsFiscal");
            _p_EnderecoEntrega = Report.GetParameterByName("p_EnderecoEntrega");
            _p_Destinatario = Report.GetParameterByName("p_Destinatario");
            _p_InfoComplementar = Report.GetParameterByName("p_InfoComplementar");
            _p_NumSerieSAT = Report.GetParameterByName("p_NumSerieSAT");
            _p_DateHourEmit = Report.GetParameterByName("p_DateHourEmit");
            _p_Chave = Report.GetParameterByName("p_Chave");
            _p_Barcode = Report.GetParameterByName("p_Barcode");
            _p_QRCode = Report.GetParameterByName("p_QRCode");
            _p_NomeAppMobileUF = Report.GetParameterByName("p_NomeAppMobileUF");
            _p_TotTrib = Report.GetParameterByName("p_TotTrib");
            _p_MsgDestConsumidor = Report.GetParameterByName("p_MsgDestConsumidor");
        }

        private void LogoCabecalho_BeforePrint(object sender, EventArgs e)
        {
            // Only a non-empty byte array replaces the designed image; bytes that are not a valid
            // image make the Bitmap constructor throw.
            if (_dadosDanfe.LogoBinary != null && _dadosDanfe.LogoBinary.Length > 0)
            {
                var ms = new MemoryStream(_dadosDanfe.LogoBinary);
                logoCabecalho.Image = new Bitmap(ms);
            }
        }

        private void PageFooter1_BeforePrint(object sender, EventArgs e)
        {
            // This handler only hides the footer and never shows it again.
            if (!_dadosDanfe.ImprimeRodape)
            {
                PageFooter1.Visible = false;
            }
        }

        private void PageHeader_BeforePrint(object sender, EventArgs e)
        {
            _p_xFant.Value = _danfeDataSet.emit[0].xFant;
            _p_xNome.Value = _danfeDataSet.emit[0].xNome;
            // The address parts are joined with single spaces, so an empty part leaves a double
            // space; the CNPJ is masked by FormatCNPJ, while IE and IM are inserted as stored.
            _p_Endereco.Value = $"{_danfeDataSet.emit[0].xLgr}, {_danfeDataSet.emit[0].nro} {_danfeDataSet.emit[0].xCpl} {_danfeDataSet.emit[0].xBairro} {_danfeDataSet.emit[0].xMun} {_danfeDataSet.emit[0].CEP}";
            _p_InfosEmit.Value = $"CNPJ {_danfeDataSet.emit[0].CNPJ.FormatCNPJ()}IE {_danfeDataSet.emit[0].IE}IM {_danfeDataSet.emit[0].IM}";
        }

        private void Table1_ManualBuild(object sender, EventArgs e)
        {
            // Summary mode hides the item band and prints no item rows.
            if (_formato.Equals(Formato.Resumido))
            {
                DivisaoVI.Visible = false;
            }
            else
            {
                // For each product every item parameter is set, then rows 0 and 1 of Table1 are
                // printed with those values, so one product takes two table rows. Each PrintRow is
                // followed by PrintColumns to output that row's cells, and an empty product list
                // prints nothing.
                for (int i = 0; i < _danfeDataSet.prod.Count; i++)
                {
                    _p_NumItem.Value = _danfeDataSet.prod[i].indexProd;
                    _p_cProd.Value = _danfeDataSet.prod[i].cProd;
                    _p_xProd.Value = _danfeDataSet.prod[i].xProd;
                    _p_qTrib.Value = _danfeDataSet.prod[i].qTrib;
                    _p_uTrib.Value = _danfeDataSet.prod[i].uTrib;
                    _p_vUnit.Value = _danfeDataSet.prod[i].vUnit;
                    _p_vTotTrib.Value = _danfeDataSet.prod[i].vTotTrib;
                    _p_vTotal.Value = _danfeDataSet.prod[i].vTotal;
                    _p_Descricao.Value = _danfeDataSet.prod[i].sDescricao;
                    _p_vValor.Value = _danfeDataSet.prod[i].vValor;

                    Table1.PrintRow(0);
                    Table1.PrintColumns();
                    Table1.PrintRow(1);
                    Table1.PrintColumns();
                }
            }
        }
        #endregion
    }
}
