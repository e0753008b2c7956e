/*
 * Fills a FastReport simplified-DANFE layout from a DanfeDataSet through event handlers wired in
 * the constructor. At each page start, InitializeParameters looks up every report parameter by
 * name into the _p_ fields. Each section's BeforePrint then copies values, mostly from row 0 of a
 * data-set table, into those fields, and Table1's ManualBuild prints one table row per product.
 * The handlers therefore depend on the page-start lookup having run first. Sections without source
 * rows differ: DivisaoX and PageFooter hide themselves, DivisaoIV, V and VI leave their parameters
 * untouched, and DivisaoI, II, III and IX read row 0 without checking.
 */
using System;
using System.Globalization;
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using FastReport;
using FastReport.Barcode;
using FastReport.Data;
using FastReport.Utils;
using Color = System.Drawing.Color;

namespace DanfeGenerator.FastReport.NFeSimplificada
{
    public class DanfeNfeSimplificadaReport : global::FastReport.DanfeNfeSimplificada
    {
        /// <summary>
        /// Source of every printed value; the handlers only read from it.
        /// </summary>
        private readonly DanfeDataSet _danfeDataSet;
        /// <summary>
        /// These parameter handles are assigned in InitializeParameters and written by the section
        /// handlers.
        /// </summary>
        private Parameter _p_Barcode;
        private Parameter _p_CFOP;
        private Parameter _p_Chave;
        private Parameter _p_CidadeUFEmit;
        private Parameter _p_CNPJIEDest;
        private Parameter _p_CNPJIEEmit;
        private Parameter _p_cProd;
        private Parameter _p_CST;
        private Parameter _p_DtEmi;
        private Parameter _p_DtVenc;
        private Parameter _p_EnderecoDest;
        private Parameter _p_EnderecoEmit;
        private Parameter _p_IndexProd;
        private Parameter _p_InfoComplementar;
        private Parameter _p_nDup;
        private Parameter _p_NomeDest;
        private Parameter _p_NomeEmit;
        private Parameter _p_NotaSerie;
        private Parameter _p_QtdTotalItens;
        private Parameter _p_qTrib;
        private Parameter _p_TipoEmis;
        private Parameter _p_TipoNF;
        private Parameter _p_uTrib;
        private Parameter _p_vDup;
        private Parameter _p_vNF;
        private Parameter _p_vTotal;
        private Parameter _p_vUnit;
        private Parameter _p_xProd;

        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            // The barcode gets the access key with every space removed, while DivisaoII prints the
            // same key unchanged.
            _p_Barcode.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
        }

        private void DivisaoII_BeforePrint(object sender, EventArgs e)
        {
            _p_Chave.Value = _danfeDataSet.NFe[0].chave;
        }

        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {
            // Protocol number and receipt time in one string, e.g. nProt "123" gives "123 "
            // followed by dhRecbto as formatted by FormatToDateTimeString.
            _p_TipoEmis.Value = _danfeDataSet.NFe[0].nProt + " " + _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
        }

        private void DivisaoIV_BeforePrint(object sender, EventArgs e)
        {
            if (_danfeDataSet.emit.Count > 0)
            {
                // Street and number come first, and the district is appended below only when
                // present, e.g. "Rua A", "10", "Centro" gives "Rua A, 10 - Centro".
                var enderecoEmit = _danfeDataSet.emit[0].xLgr + ", " + _danfeDataSet.emit[0].nro;
                var cidadeUf = _danfeDataSet.emit[0].xMun + "/" + _danfeDataSet.emit[0].UF;
                // The IE suffix uses IE and is left out when it is empty, giving just "CNPJ:
                // ...".
                var ie = string.IsNullOrEmpty(_danfeDataSet.emit[0].IE) ? "" : " IE: " + _danfeDataSet.emit[0].IE;
                var cnpjIe = "CNPJ: " + _danfeDataSet.emit[0].CNPJ + ie;
                if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].xBairro)) enderecoEmit += " - " + _danfeDataSet.emit[0].xBairro;
                _p_NomeEmit.Value = _danfeDataSet.emit[0].xNome;
                _p_EnderecoEmit.Value = enderecoEmit;
                _p_CidadeUFEmit.Value = cidadeUf;
                _p_CNPJIEEmit.Value = cnpjIe;
            }
        }

        private void DivisaoIX_BeforePrint(object sender, EventArgs e)
        {
            // The item count is the number of prod rows as text; vNF needs at least one total row,
            // because row 0 is read unchecked.
            _p_QtdTotalItens.Value = _danfeDataSet.prod.Count.ToString();
            _p_vNF.Value = _danfeDataSet.total[0].vNF;
        }

        private void DivisaoV_BeforePrint(object sender, EventArgs e)
        {
            if (_danfeDataSet.NFe.Count > 0)
            {
                _p_TipoNF.Value = _danfeDataSet.NFe[0].tpNF;
                // nNF "1234" formats as "000,001,234" and becomes "000.001.234", and serie "1"
                // becomes "001"; the result carries dots when the culture's group separator is a
                // comma or a dot. A non-numeric nNF or serie makes Parse throw.
                _p_NotaSerie.Value = "Número: " + long.Parse(_danfeDataSet.NFe[0].nNF).ToString("000,000,000").Replace(",", ".") + " - Série: " + int.Parse(_danfeDataSet.NFe[0].serie).ToString("000");
                _p_DtEmi.Value = _danfeDataSet.NFe[0].dEmi.FormatToDateTimeString();
            }
        }

        private void DivisaoVI_BeforePrint(object sender, EventArgs e)
        {
            if (_danfeDataSet.dest.Count > 0)
            {
                var enderecoDest = _danfeDataSet.dest[0].xLgr + ", " + _danfeDataSet.dest[0].nro;
                var ie = string.IsNullOrEmpty(_danfeDataSet.dest[0].IE) ? "" : " IE: " + _danfeDataSet.dest[0].IE;
                // The number shown under CPF/CNPJ comes from the CPF column only.
                var cnpjIe = "CPF/CNPJ: " + _danfeDataSet.dest[0].CPF + ie;
                if (!string.IsNullOrEmpty(_danfeDataSet.dest[0].xBairro)) enderecoDest += " - " + _danfeDataSet.dest[0].xBairro;
                // Unlike the emitter, the recipient's city and UF are appended to the address
                // instead of going to a separate parameter, e.g. "Rua B, 5 - Centro Campinas/SP".
                enderecoDest += " " + _danfeDataSet.dest[0].xMun + "/" + _danfeDataSet.dest[0].UF;
                _p_NomeDest.Value = _danfeDataSet.dest[0].xNome;
                _p_EnderecoDest.Value = enderecoDest;
                _p_CNPJIEDest.Value = cnpjIe;
            }
        }

        private void DivisaoX_BeforePrint(object sender, EventArgs e)
        {
            // Only the first duplicate is shown; with none, the whole section is hidden instead.
            if (_danfeDataSet.dup.Count > 0)
            {
                _p_nDup.Value = _danfeDataSet.dup[0].nDup;
                _p_DtVenc.Value = _danfeDataSet.dup[0].dVenc;
                _p_vDup.Value = _danfeDataSet.dup[0].vDup;
            }
            else
            {
                DivisaoX.Visible = false;
            }
        }

        /// <summary>
        /// Looks up each parameter by its layout name, refreshing all the handle fields at every
        /// page start.
        /// </summary>
        private void InitializeParameters()
        {
            _p_Barcode = Report.GetParameterByName("p_Barcode");
            _p_Chave = Report.GetParameterByName("p_Chave");
            _p_TipoEmis = Report.GetParameterByName("p_TipoEmis");
            _p_NomeEmit = Report.GetParameterByName("p_NomeEmit");
            _p_EnderecoEmit = Report.GetParameterByName("p_EnderecoEmit");
            _p_CidadeUFEmit = Report.GetParameterByName("p_CidadeUFEmit");
            _p_CNPJIEEmit = Report.GetParameterByName("p_CNPJIEEmit");
            _p_TipoNF = Report.GetParameterByName("p_TipoNF");
            _p_NotaSerie = Report.GetParameterByName("p_NotaSerie");
            _p_DtEmi = Report.GetParameterByName("p_DtEmi");
            _p_NomeDest = Report.GetParameterByName("p_NomeDest");
            _p_EnderecoDest = Report.GetParameterByName("p_EnderecoDest");
            _p_CNPJIEDest = Report.GetParameterByName("p_CNPJIEDest");
            _p_IndexProd = Report.GetParameterByName("p_IndexProd");
            _p_cProd = Report.GetParameterByName("p_cProd");
            _p_xProd = Report.GetParameterByName("p_xProd");
            _p_CFOP = Report.GetParameterByName("p_CFOP");
            _p_CST = Report.GetParameterByName("p_CST");
            _p_qTrib = Report.GetParameterByName("p_qTrib");
            _p_uTrib = Report.GetParameterByName("p_uTrib");
            _p_vUnit = Report.GetParameterByName("p_vUnit");
            _p_vTotal = Report.GetParameterByName("p_vTotal");
            _p_QtdTotalItens = Report.GetParameterByName("p_QtdTotalItens");
            _p_vNF = Report.GetParameterByName("p_vNF");
            _p_nDup = Report.GetParameterByName("p_nDup");
            _p_vDup = Report.GetParameterByName("p_vDup");
            _p_InfoComplementar = Report.GetParameterByName("p_InfoComplementar");
            _p_DtVenc = Report.GetParameterByName("p_DtVenc");
        }

        private void NFeSimplificada_StartPage(object sender, EventArgs e)
        {
            // Runs before the sections of the page print, so the handlers find their fields
            // assigned.
            InitializeParameters();
        }

        private void PageFooter_BeforePrint(object sender, EventArgs e)
        {
            // Shows the complementary information from the first infAd row; without one, the
            // footer is hidden.
            if (_danfeDataSet.infAd.Count > 0)
            {
                _p_InfoComplementar.Value = _danfeDataSet.infAd[0].infCpl;
            }
            else
            {
                PageFooter.Visible = false;
            }
        }

        private void Table1_ManualBuild(object sender, EventArgs e)
        {
            // For each product the parameters are set first and only then is row 0 printed with
            // PrintColumns, so each printed row picks up that product's values; with no products
            // no row is printed.
            for (var i = 0; i < _danfeDataSet.prod.Count; i++)
            {
                _p_IndexProd.Value = _danfeDataSet.prod[i].indexProd;
                _p_cProd.Value = _danfeDataSet.prod[i].cProd;
                _p_xProd.Value = _danfeDataSet.prod[i].xProd;
                _p_CFOP.Value = _danfeDataSet.prod[i].CFOP;
                _p_CST.Value = _danfeDataSet.prod[i].CST;
                _p_qTrib.Value = _danfeDataSet.prod[i].qTrib;
                _p_uTrib.Value = _danfeDataSet.prod[i].uTrib;
                _p_vUnit.Value = _danfeDataSet.prod[i].vUnit;
                _p_vTotal.Value = _danfeDataSet.prod[i].vTotal;
                Table1.PrintRow(0);
                Table1.PrintColumns();
            }
        }

        public DanfeNfeSimplificadaReport(DanfeDataSet danfeDataSet)
        {
            // Sets the default thread culture for the whole app domain, not just this report,
            // before any handler formats numbers or dates.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
            _danfeDataSet = danfeDataSet;
            // Handlers are attached once here; the Prepare call in NfeSimplificadaDanfe.GerarBytes
            // is what triggers them.
            NFeSimplificada.StartPage += NFeSimplificada_StartPage;
            DivisaoI.BeforePrint += DivisaoI_BeforePrint;
            DivisaoII.BeforePrint += DivisaoII_BeforePrint;
            DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
            DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
            DivisaoV.BeforePrint += DivisaoV_BeforePrint;
            DivisaoVI.BeforePrint += DivisaoVI_BeforePrint;
            DivisaoIX.BeforePrint += DivisaoIX_BeforePrint;
            DivisaoX.BeforePrint += DivisaoX_BeforePrint;
            Table1.ManualBuild += Table1_ManualBuild;
            PageFooter.BeforePrint += PageFooter_BeforePrint;
        }
    }
}
