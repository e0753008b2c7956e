/*
 * Fills the parameters of a receipt-style DANFE report from a DanfeDataSet and a DadosDanfe while
 * the report prints. The constructor stores both inputs, sets the default thread culture and hooks
 * the report's events. On each page start, every Parameter field is looked up by name. Each band's
 * BeforePrint handler then copies values into those parameters, or hides the band when its
 * subtotal is absent or zero. Table1's ManualBuild prints one row per product. The handlers read
 * row 0 of NFe, total, emit, dest and infAd, so each of those tables needs at least one row.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using FastReport;
using FastReport.Data;

namespace DanfeGenerator.FastReport.NFeEtiquetaSC
{
    public class DanfeNfeEtiquetaScReport : global::FastReport.DanfeNfeEtiquetaSc
    {
        /// <summary>
        /// Each field holds the template parameter that InitializeParameters looks up by name. The
        /// fields are null until StartPage has run, so every band handler depends on that event
        /// firing before the bands print.
        /// </summary>
        Parameter _p_Barcode, _p_chave, _p_cProd, _p_Desconto, _p_dhEmi, _p_dhRecbto,
                     _p_emitCNPJ, _p_emitEndereco, _p_emitIE, _p_emitNome, _p_tPag, _p_vPag, _p_infAdicInfCpl, _p_infoConsumidor, _p_infoTributos, _p_nNF, _p_nProtAut, _p_nSerie, _p_qTrib,
                     _p_tipoViaDocumento, _p_tpNF, _p_Troco, _p_urlAutorizacao, _p_uTrib, _p_vlrFrete, _p_vlrOutros, _p_vlrSubtotal,
                     _p_vlrTotal, _p_vlrUnit, _p_vNF, _p_xProd;

        private readonly DadosDanfe _dadosDanfe;
        private readonly DanfeDataSet _danfeDataSet;

        /// <summary>
        /// Looks up the "Desconto R$" subtotal by its exact description. When it is missing or
        /// empty, both discount labels are hidden and the band is shortened by one label height, so
        /// no blank gap is left. Otherwise the value is passed to the report as it is.
        /// </summary>
        private void DivisaoIII_BeforePrint(object sender, System.EventArgs e)
        {
            var vTootDesc = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Desconto R$")?.Valor;

            if (string.IsNullOrEmpty(vTootDesc))
            {
                this.lblDescontoTitle.Visible = false;
                this.lblVlrDesconto.Visible = false;
                this.DivisaoIII.Height -= this.lblVlrDesconto.Height;
            }

            else
            {
                _p_Desconto.Value = vTootDesc;
            }
        }

        /// <summary>
        /// Unlike the discount band, a missing or empty "Valor outros (+) R$" subtotal hides the
        /// whole band instead of only its labels.
        /// </summary>
        private void DivisaoIV_BeforePrint(object sender, System.EventArgs e)
        {
            var vTootOutros = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor outros (+) R$")?.Valor;

            if (string.IsNullOrEmpty(vTootOutros))
            {
                DivisaoIV.Visible = false;
            }

            else
            {
                _p_vlrOutros.Value = vTootOutros;
            }
        }

        private void DivisaoIX_BeforePrint(object sender, System.EventArgs e)
        {
            _p_urlAutorizacao.Value = _dadosDanfe.UrlAutorizacao;
            _p_chave.Value = _danfeDataSet.NFe[0].chave;
        }

        private void DivisaoV_BeforePrint(object sender, System.EventArgs e)
        {
            var vTootFrete = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Frete R$")?.Valor;

            // The freight band is also hidden when the value parses to zero. decimal.Parse uses
            // the current thread culture, which the constructor's default may set, and it throws
            // FormatException on a non-numeric string.
            var visiblel = !string.IsNullOrEmpty(vTootFrete) && decimal.Parse(vTootFrete) != decimal.Zero;

            if (visiblel)
            {
                _p_vlrFrete.Value = vTootFrete;
            }

            else
            {
                DivisaoV.Visible = false;
            }
        }

        private void DivisaoVI_BeforePrint(object sender, System.EventArgs e)
        {
            _p_vNF.Value = _danfeDataSet.total[0].vNF;
        }
        /// <summary>
        /// Appends each payment's type and "R$" value as its own newline-ended line on two
        /// parameters and sums the payments. Change is that sum minus vNF. For example, payments of
        /// 50 and 30 against a vNF of 70 give 10, which fills p_Troco. A change of zero or less
        /// hides the Child band.
        /// </summary>
        private void DivisaoVII_BeforePrint(object sender, System.EventArgs e)
        {
            decimal _vPag = (decimal)0.0;

            for (int i = 0; i < _danfeDataSet.pag.Count; i++)
            {
                _p_tPag.Value = _p_tPag.Value + _danfeDataSet.pag[i].tPag + "\n";
                _p_vPag.Value = _p_vPag.Value + "R$" + _danfeDataSet.pag[i].vPag + "\n";

                _vPag = _vPag + Convert.ToDecimal(_danfeDataSet.pag[i].vPag);
            }

            var valor = _vPag - Convert.ToDecimal(_danfeDataSet.total[0].vNF);

            if (valor > (decimal)0.0)
            {
                // The decimal is formatted with the current culture, so the decimal separator
                // follows the default culture set in the constructor.
                _p_Troco.Value = valor.ToString();
            }
            else
            {
                Child.Visible = false;
            }
        }

        /// <summary>
        /// Builds the consumer line only when dest has a non-blank documento; otherwise it shows
        /// "NÃO IDENTIFICADO". For example, xNome "X", xLgr "Rua A", nro "10" and all other address
        /// parts blank give " X - Rua A, 10 - " followed by documento, then " " and CPF when CPF is
        /// present.
        /// </summary>
        private void DivisaoX_BeforePrint(object sender, System.EventArgs e)
        {
            var documen = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(_danfeDataSet.dest[0].documento))
            {
                if (!string.IsNullOrWhiteSpace(_danfeDataSet.dest[0].xNome))
                {
                    documen.Append(" " + _danfeDataSet.dest[0].xNome);
                }

                // Address parts come from the first entrega row and only when one exists. Each
                // blank part is skipped together with its separator.
                if (_danfeDataSet.entrega.Count > (decimal)0.0)
                {
                    if (!string.IsNullOrWhiteSpace(_danfeDataSet.entrega[0].xLgr))
                    {
                        documen.Append(" - " + _danfeDataSet.entrega[0].xLgr);
                    }

                    if (!string.IsNullOrWhiteSpace(_danfeDataSet.entrega[0].nro))
                    {
                        documen.Append(", " + _danfeDataSet.entrega[0].nro);
                    }

                    if (!string.IsNullOrWhiteSpace(_danfeDataSet.entrega[0].xCpl))
                    {
                        documen.Append(", " + _danfeDataSet.entrega[0].xCpl);
                    }

                    if (!string.IsNullOrWhiteSpace(_danfeDataSet.entrega[0].xBairro))
                    {
                        documen.Append(", " + _danfeDataSet.entrega[0].xBairro);
                    }

                    if (!string.IsNullOrWhiteSpace(_danfeDataSet.entrega[0].xMun))
                    {
                        documen.Append(", " + _danfeDataSet.entrega[0].xMun);
                    }

                    if (!string.IsNullOrWhiteSpace(_danfeDataSet.entrega[0].UF))
                    {
                        documen.Append(", " + _danfeDataSet.entrega[0].UF);
                    }
                }

                documen.Append(" - " + _danfeDataSet.dest[0].documento);

                if (!string.IsNullOrWhiteSpace(_danfeDataSet.dest[0].CPF))
                {
                    documen.Append(" " + _danfeDataSet.dest[0].CPF);
                }
            }
            else
            {
                documen.Append("NÃO IDENTIFICADO");
            }

            _p_infoConsumidor.Value = documen.ToString();
        }

        private void DivisaoXI_BeforePrint(object sender, System.EventArgs e)
        {
            _p_nNF.Value = _danfeDataSet.NFe[0].nNF;
            _p_nSerie.Value = _danfeDataSet.NFe[0].serie;
            // The emission date comes from the data source registered on the report ("ide" table),
            // not from the DanfeDataSet. This works only after RegisterData has been called.
            _p_dhEmi.Value = GetValueStringFrom("ide", "dhEmi").FormatToDateTimeString();
        }

        private void DivisaoXII_BeforePrint(object sender, System.EventArgs e)
        {
            _p_nProtAut.Value = _danfeDataSet.NFe[0].nProt;
            _p_dhRecbto.Value = _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
        }

        private void DivisaoXIII_BeforePrint(object sender, System.EventArgs e)
        {
            _p_tpNF.Value = _danfeDataSet.NFe[0].tpNF;
            // The copy label is fixed, because this report is only produced as the consumer copy.
            _p_tipoViaDocumento.Value = "Via Consumidor";
        }

        private void DivisaoXIV_BeforePrint(object sender, System.EventArgs e)
        {
            _p_Barcode.Value = _danfeDataSet.NFe[0].chave;
        }

        /// <summary>
        /// An empty vTotTrib hides the tax label instead of printing a bare amount. The additional
        /// information text is copied in both cases and needs an infAd row.
        /// </summary>
        private void DivisaoXV_BeforePrint(object sender, System.EventArgs e)
        {
            string vTotTrib = _danfeDataSet.total[0].vTotTrib;

            if (!string.IsNullOrEmpty(vTotTrib))
            {
                _p_infoTributos.Value = "Informação dos Tributos Totais Incidentes (Lei Federal 12.741 /2012). R$ " + vTotTrib;
            }
            else
            {
                this.lblInfoTributos.Visible = false;
            }
            _p_infAdicInfCpl.Value = _danfeDataSet.infAd[0].infCpl;
        }

        private void DivisaoXVI_BeforePrint(object sender, System.EventArgs e)
        {
            // FirstOrDefault with ?. yields null when no "Valor total R$" subtotal exists, so the
            // parameter is then cleared.
            _p_vlrSubtotal.Value = _danfeDataSet.SubTotais.FirstOrDefault(x => x.Descricao == "Valor total R$")?.Valor;
        }

        /// <summary>
        /// Resolves every parameter from the report template by its "p_" name. The band handlers
        /// can only set values after this has run.
        /// </summary>
        private void InitializeParameters()
        {
            _p_emitNome = Report.GetParameterByName("p_emitNome");
            _p_emitCNPJ = Report.GetParameterByName("p_emitCNPJ");
            _p_emitIE = Report.GetParameterByName("p_emitIE");
            _p_emitEndereco = Report.GetParameterByName("p_emitEndereco");
            _p_cProd = Report.GetParameterByName("p_cProd");
            _p_xProd = Report.GetParameterByName("p_xProd");
            _p_qTrib = Report.GetParameterByName("p_qTrib");
            _p_uTrib = Report.GetParameterByName("p_uTrib");
            _p_vlrUnit = Report.GetParameterByName("p_vlrUnit");
            _p_vlrTotal = Report.GetParameterByName("p_vlrTotal");
            _p_Desconto = Report.GetParameterByName("p_Desconto");
            _p_vlrOutros = Report.GetParameterByName("p_vlrOutros");
            _p_vlrFrete = Report.GetParameterByName("p_vlrFrete");
            _p_vNF = Report.GetParameterByName("p_vNF");
            _p_tPag = Report.GetParameterByName("p_tPag");
            _p_vPag = Report.GetParameterByName("p_vPag");
            _p_Troco = Report.GetParameterByName("p_Troco");
            _p_urlAutorizacao = Report.GetParameterByName("p_urlAutorizacao");
            _p_chave = Report.GetParameterByName("p_chave");
            _p_infoConsumidor = Report.GetParameterByName("p_infoConsumidor");
            _p_nNF = Report.GetParameterByName("p_nNF");
            _p_nSerie = Report.GetParameterByName("p_nSerie");
            _p_dhEmi = Report.GetParameterByName("p_dhEmi");
            _p_tipoViaDocumento = Report.GetParameterByName("p_tipoViaDocumento");
            _p_nProtAut = Report.GetParameterByName("p_nProtAut");
            _p_dhRecbto = Report.GetParameterByName("p_dhRecbto");
            _p_tpNF = Report.GetParameterByName("p_tpNF");
            _p_Barcode = Report.GetParameterByName("p_Barcode");
            _p_infoTributos = Report.GetParameterByName("p_infoTributos");
            _p_infAdicInfCpl = Report.GetParameterByName("p_infAdicInfCpl");
            _p_vlrSubtotal = Report.GetParameterByName("p_vlrSubtotal");
        }

        /// <summary>
        /// Runs at each page start, so the parameter fields are re-resolved before that page's
        /// bands print.
        /// </summary>
        private void NFeEtiqueSC_StartPage(object sender, System.EventArgs e)
        {
            InitializeParameters();
        }

        /// <summary>
        /// Builds the issuer address as "xLgr, nro". xCpl is appended after a space and xBairro
        /// after " - ", each only when non-empty. The line ends with ", xMun/UF - xPais", then the
        /// phone on its own line. The name becomes "xNome - xFant" when a trade name exists.
        /// </summary>
        private void ReportTitle_BeforePrint(object sender, System.EventArgs e)
        {
            var endereco = new StringBuilder(_danfeDataSet.emit[0].xLgr + ", " + _danfeDataSet.emit[0].nro);

            if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].xCpl))
            {
                endereco.Append(" " + _danfeDataSet.emit[0].xCpl);
            }

            if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].xBairro))
            {
                endereco.Append(" - " + _danfeDataSet.emit[0].xBairro);
            }

            endereco.Append(", " + _danfeDataSet.emit[0].xMun + "/" + _danfeDataSet.emit[0].UF + " - " + _danfeDataSet.emit[0].xPais);
            endereco.Append("\nFone: " + _danfeDataSet.emit[0].fone);

            _p_emitNome.Value = _danfeDataSet.emit[0].xNome;
            if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].xFant))
            {
                _p_emitNome.Value = string.Format("{0} - {1}", _p_emitNome.Value, _danfeDataSet.emit[0].xFant);
            }
            _p_emitCNPJ.Value = _danfeDataSet.emit[0].CNPJ;
            _p_emitIE.Value = _danfeDataSet.emit[0].IE;
            _p_emitEndereco.Value = endereco.ToString();
        }

        /// <summary>
        /// Row 0 of Table1 acts as the template. For each product the six parameters are set and
        /// the row is printed with all columns, so the row repeats once per product. An empty prod
        /// list prints no rows.
        /// </summary>
        private void Table1_ManualBuild(object sender, System.EventArgs e)
        {
            for (int i = 0; i < _danfeDataSet.prod.Count; i++)
            {
                _p_cProd.Value = _danfeDataSet.prod[i].cProd;
                _p_xProd.Value = _danfeDataSet.prod[i].xProd;
                _p_qTrib.Value = _danfeDataSet.prod[i].qTrib;
                _p_uTrib.Value = _danfeDataSet.prod[i].uTrib;
                _p_vlrUnit.Value = _danfeDataSet.prod[i].vUnit;
                _p_vlrTotal.Value = _danfeDataSet.prod[i].vTotal;

                Table1.PrintRow(0);
                Table1.PrintColumns();
            }
        }

        public DanfeNfeEtiquetaScReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe)
        {
            // DefaultThreadCurrentCulture is a static default for every thread that has not set
            // its own culture. It is not limited to this report, and it changes how values are
            // parsed and formatted.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = global::DanfeGenerator.Extensions.CultureInfoExtensions.GetCultureInfo();
            _dadosDanfe = dadosDanfe;
            _danfeDataSet = danfeDataSet;

            // Registration order does not decide the call order; FastReport raises these events as
            // it lays out pages and bands.
            NFeEtiqueSC.StartPage += NFeEtiqueSC_StartPage;
            ReportTitle.BeforePrint += ReportTitle_BeforePrint;
            Table1.ManualBuild += Table1_ManualBuild;
            DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
            DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
            DivisaoV.BeforePrint += DivisaoV_BeforePrint;
            DivisaoVI.BeforePrint += DivisaoVI_BeforePrint;
            DivisaoVII.BeforePrint += DivisaoVII_BeforePrint;
            DivisaoIX.BeforePrint += DivisaoIX_BeforePrint;
            DivisaoX.BeforePrint += DivisaoX_BeforePrint;
            DivisaoXI.BeforePrint += DivisaoXI_BeforePrint;
            DivisaoXII.BeforePrint += DivisaoXII_BeforePrint;
            DivisaoXIII.BeforePrint += DivisaoXIII_BeforePrint;
            DivisaoXIV.BeforePrint += DivisaoXIV_BeforePrint;
            DivisaoXV.BeforePrint += DivisaoXV_BeforePrint;
            DivisaoXVI.BeforePrint += DivisaoXVI_BeforePrint;
        }

        /// <summary>
        /// Reads a value from a registered data source with a "table.column" path, such as
        /// "ide.dhEmi". It returns null instead of throwing when the value is null.
        /// </summary>
        private string GetValueStringFrom(string table, string column)
        {
            var value = Report.GetColumnValue(table + "." + column);

            return value != null ? value.ToString() : null;
        }
    }
}
