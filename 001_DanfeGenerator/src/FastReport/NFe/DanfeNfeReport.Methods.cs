/*
 * Fills the parameters of a FastReport DANFE layout from a DanfeDataSet and a set of print
 * options, band by band, while the report is prepared. InitializeParameters binds each parameter
 * field by name when a page starts. The BeforePrint handlers then copy values into those
 * parameters, mostly from row 0 of each dataset table. The ManualBuild handlers print one table
 * row per product or duplicate, setting that row's parameters before each print. SetInfAdd builds
 * the complementary text, which the page footer and DivisaoVII split between them at 840
 * characters, and the header handler derives a check-digited key for Barcode2 for one emission
 * type.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;
using FastReport;

namespace DanfeGenerator.FastReport.NFe
{
    public partial class DanfeNfeReport : DanfeNfe
    {
        /// <summary>
        /// Print options read by the handlers: logo bytes, watermark and footer flags, and the
        /// free-text print message.
        /// </summary>
        private readonly DadosDanfe _dadosDanfe;
        /// <summary>
        /// Source of every printed value. Most handlers read index 0 of its tables, so those tables
        /// need at least one row; dup, prod, ISSQN and infAd are checked or looped by count
        /// instead.
        /// </summary>
        private readonly DanfeDataSet _danfeDataSet;
        /// <summary>
        /// Supplies the mod-11 check digit for the key built in PageHeader_BeforePrint.
        /// </summary>
        private readonly UtilDanfeGenerator _utilDanfeGenerator;
        #region Components Read/Write

        /// <summary>
        /// Each _p_ field holds a report parameter that InitializeParameters looks up by name. The
        /// handlers write its Value and the layout reads it when the band prints, so a handler that
        /// runs before InitializeParameters finds the field still null.
        /// </summary>
        private global::FastReport.Data.Parameter _p_BairroEntr;

        private global::FastReport.Data.Parameter _p_Barcode2;

        private global::FastReport.Data.Parameter _p_BCICMSProd;

        private global::FastReport.Data.Parameter _p_BCISSQN;

        private global::FastReport.Data.Parameter _p_BCST;

        private global::FastReport.Data.Parameter _p_CepEmit;

        private global::FastReport.Data.Parameter _p_CEPEntr;

        private global::FastReport.Data.Parameter _p_CFOP;

        private global::FastReport.Data.Parameter _p_chaveNFe;

        private global::FastReport.Data.Parameter _p_CidadeUFEmit;

        private global::FastReport.Data.Parameter _p_CNPJEmit;

        private global::FastReport.Data.Parameter _p_CNPJEntr;

        private global::FastReport.Data.Parameter _p_CodProd;

        private global::FastReport.Data.Parameter _p_CST;

        private global::FastReport.Data.Parameter _p_DescProd;

        private global::FastReport.Data.Parameter _p_DestBairro;

        private global::FastReport.Data.Parameter _p_DestCEP;

        private global::FastReport.Data.Parameter _p_DestCNPJ;

        private global::FastReport.Data.Parameter _p_DestEndereco;

        private global::FastReport.Data.Parameter _p_DestFone;

        private global::FastReport.Data.Parameter _p_DestIE;

        private global::FastReport.Data.Parameter _p_DestMunicipio;

        private global::FastReport.Data.Parameter _p_DestNome;

        private global::FastReport.Data.Parameter _p_DestUF;

        private global::FastReport.Data.Parameter _p_Documento;

        private global::FastReport.Data.Parameter _p_DtEmi;

        private global::FastReport.Data.Parameter _p_DtEntSai;

        private global::FastReport.Data.Parameter _p_DtVenc;

        private global::FastReport.Data.Parameter _p_EndEmit;

        private global::FastReport.Data.Parameter _p_EnderEntr;

        private global::FastReport.Data.Parameter _p_FoneEntr;

        private global::FastReport.Data.Parameter _p_HrSaida;

        private global::FastReport.Data.Parameter _p_ICMSST;

        private global::FastReport.Data.Parameter _p_IEEmit;

        private global::FastReport.Data.Parameter _p_IEEntr;

        private global::FastReport.Data.Parameter _p_IESTEmit;

        private global::FastReport.Data.Parameter _p_IM;

        private global::FastReport.Data.Parameter _p_infAdProd;

        private global::FastReport.Data.Parameter _p_InfCompl;

        private global::FastReport.Data.Parameter _p_InfComplAdd;

        private global::FastReport.Data.Parameter _p_modFrete;

        private global::FastReport.Data.Parameter _p_MsgImpressao;

        private global::FastReport.Data.Parameter _p_MunEntr;

        private global::FastReport.Data.Parameter _p_natOper;

        private global::FastReport.Data.Parameter _p_NCM;

        private global::FastReport.Data.Parameter _p_nDup;

        private global::FastReport.Data.Parameter _p_NomeEmit;

        private global::FastReport.Data.Parameter _p_NomeEntr;

        private global::FastReport.Data.Parameter _p_NomeFant;

        private global::FastReport.Data.Parameter _p_NomeTransp;

        private global::FastReport.Data.Parameter _p_numNF;

        private global::FastReport.Data.Parameter _p_PercICMS;

        private global::FastReport.Data.Parameter _p_PercIPI;

        private global::FastReport.Data.Parameter _p_ProtAutorizacao;

        private global::FastReport.Data.Parameter _p_QtdeProd;

        private global::FastReport.Data.Parameter _p_serie;

        private global::FastReport.Data.Parameter _p_TelEmit;

        private global::FastReport.Data.Parameter _p_tipoNF;

        private global::FastReport.Data.Parameter _p_TotalISSQN;

        private global::FastReport.Data.Parameter _p_TranspEnder;

        private global::FastReport.Data.Parameter _p_TranspEsp;

        private global::FastReport.Data.Parameter _p_TranspIE;

        private global::FastReport.Data.Parameter _p_TranspMarca;

        private global::FastReport.Data.Parameter _p_TranspMun;

        private global::FastReport.Data.Parameter _p_TranspNumVol;

        private global::FastReport.Data.Parameter _p_TranspPesoBruto;

        private global::FastReport.Data.Parameter _p_TranspPesoLiq;

        private global::FastReport.Data.Parameter _p_TranspQtdVol;

        private global::FastReport.Data.Parameter _p_TranspUF;

        private global::FastReport.Data.Parameter _p_UFEntr;

        private global::FastReport.Data.Parameter _p_UnidadeProd;

        private global::FastReport.Data.Parameter _p_vDup;

        private global::FastReport.Data.Parameter _p_veicRNTC;

        private global::FastReport.Data.Parameter _p_veicUF;

        private global::FastReport.Data.Parameter _p_veiPlaca;

        private global::FastReport.Data.Parameter _p_VlrAproxTrib;

        private global::FastReport.Data.Parameter _p_VlrAproxTribProd;

        private global::FastReport.Data.Parameter _p_vlrBC;

        private global::FastReport.Data.Parameter _p_VlrDesconto;

        private global::FastReport.Data.Parameter _p_VlrFrete;

        private global::FastReport.Data.Parameter _p_vlrICMS;

        private global::FastReport.Data.Parameter _p_vlrICMSProd;

        private global::FastReport.Data.Parameter _p_VlrIPI;

        private global::FastReport.Data.Parameter _p_VlrISSQN;

        private global::FastReport.Data.Parameter _p_VlrOutro;

        private global::FastReport.Data.Parameter _p_VlrSeguro;

        private global::FastReport.Data.Parameter _p_VlrTotalIPI;

        private global::FastReport.Data.Parameter _p_VlrTotalNF;

        private global::FastReport.Data.Parameter _p_VlrTotalProd;

        private global::FastReport.Data.Parameter _p_VlrTotalUnidProd;

        private global::FastReport.Data.Parameter _p_VlrUnitario;
        #endregion

        #region Evento Create tabela duplicatas
        /// <summary>
        /// Prints row 0 of Table2 once per duplicate, setting the three duplicate parameters before
        /// each PrintRow so every printed copy carries its own values. With no duplicates it still
        /// prints row 0 once, with whatever the parameters hold, so the table keeps a single line.
        /// Example: two duplicates give two rows, zero give one.
        /// </summary>
        private void CriaTabelaDuplicatas(object sender, EventArgs e)
        {
            if (ImprimirLinhaVazia(_danfeDataSet.dup.Count))
            {
                Table2.PrintRow(0);
                Table2.PrintColumns();
            }
            else
            {
                for (int i = 0; i < _danfeDataSet.dup.Count; i++)
                {
                    _p_nDup.Value = _danfeDataSet.dup[i].nDup;
                    _p_DtVenc.Value = _danfeDataSet.dup[i].dVenc;
                    _p_vDup.Value = _danfeDataSet.dup[i].vDup;

                    Table2.PrintRow(0);
                    Table2.PrintColumns();
                }
            }
        }
        #endregion

        #region Evento Before print Divisão I
        /// <summary>
        /// Copies the recipient block from row 0 of dest, and the emission date, exit date and exit
        /// time from row 0 of NFe. _p_DestCNPJ receives the CPF column; the emission date is passed
        /// through FormatToDateTimeString, while the exit date is copied as is.
        /// </summary>
        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            _p_DestNome.Value = _danfeDataSet.dest[0].xNome;
            _p_DestCNPJ.Value = _danfeDataSet.dest[0].CPF;
            _p_DtEmi.Value = _danfeDataSet.NFe[0].dEmi.FormatToDateTimeString();
            // Joined as "xLgr, nro xCpl"; for example "A", "1", "B" give "A, 1 B", and an empty
            // xCpl leaves a trailing space.
            _p_DestEndereco.Value = _danfeDataSet.dest[0].xLgr + ", " + _danfeDataSet.dest[0].nro + " " + _danfeDataSet.dest[0].xCpl;
            _p_DestBairro.Value = _danfeDataSet.dest[0].xBairro;
            _p_DestCEP.Value = _danfeDataSet.dest[0].CEP;
            _p_DtEntSai.Value = _danfeDataSet.NFe[0].dSaiEnt;
            _p_DestMunicipio.Value = _danfeDataSet.dest[0].xMun;
            _p_DestFone.Value = _danfeDataSet.dest[0].fone;
            _p_DestUF.Value = _danfeDataSet.dest[0].UF;
            _p_DestIE.Value = _danfeDataSet.dest[0].IE;
            _p_HrSaida.Value = _danfeDataSet.NFe[0].hSaiEnt;
        }
        #endregion

        #region Evento Before print Divisão II (Local de Entrega ou Retirada)
        /// <summary>
        /// Hides the block first, then lets each generator show it only when it finds data.
        /// Delivery runs before pickup, so when both are present the pickup title and values
        /// overwrite the delivery ones and the block shows pickup data.
        /// </summary>
        private void DivisaoII_BeforePrint(object sender, EventArgs e)
        {
            DivisaoII.Visible = false;
            GenerateDataEntrega();
            GenerateDataRetirada();
        }
        #endregion

        #region Evento Before print Divisão III (Duplicatas)
        /// <summary>
        /// Preloads the first duplicate's values into the parameters before the band prints. When
        /// there are no duplicates, the parameters keep whatever they held before.
        /// </summary>
        private void DivisaoIII_BeforePrint(object sender, EventArgs e)
        {
            if (_danfeDataSet.dup.Count > 0)
            {
                _p_nDup.Value = _danfeDataSet.dup[0].nDup;
                _p_DtVenc.Value = _danfeDataSet.dup[0].dVenc;
                _p_vDup.Value = _danfeDataSet.dup[0].vDup;
            }
        }
        #endregion

        #region Evento Before print Divisão IV
        /// <summary>
        /// Copies the whole totals block from row 0 of total as stored, without any formatting.
        /// </summary>
        private void DivisaoIV_BeforePrint(object sender, EventArgs e)
        {
            _p_vlrBC.Value = _danfeDataSet.total[0].vBC;
            _p_vlrICMS.Value = _danfeDataSet.total[0].vICMS;
            _p_BCST.Value = _danfeDataSet.total[0].vBCST;
            _p_ICMSST.Value = _danfeDataSet.total[0].vST;
            _p_VlrTotalProd.Value = _danfeDataSet.total[0].vProd;
            _p_VlrFrete.Value = _danfeDataSet.total[0].vFrete;
            _p_VlrSeguro.Value = _danfeDataSet.total[0].vSeg;
            _p_VlrDesconto.Value = _danfeDataSet.total[0].vDesc;
            _p_VlrOutro.Value = _danfeDataSet.total[0].vOutro;
            _p_VlrTotalIPI.Value = _danfeDataSet.total[0].vIPI;
            _p_VlrAproxTrib.Value = _danfeDataSet.total[0].vTotTrib;
            _p_VlrTotalNF.Value = _danfeDataSet.total[0].vNF;
        }
        #endregion

        #region Evento Before print Divisão V
        /// <summary>
        /// Fills the carrier block from row 0 of transp and the volume fields from row 0 of vol, so
        /// both tables need a row.
        /// </summary>
        private void DivisaoV_BeforePrint(object sender, EventArgs e)
        {
            _p_NomeTransp.Value = _danfeDataSet.transp[0].xNome;
            _p_modFrete.Value = _danfeDataSet.transp[0].modFrete;
            _p_veicRNTC.Value = _danfeDataSet.transp[0].veiRNTC;
            _p_veiPlaca.Value = _danfeDataSet.transp[0].veiPlaca;
            _p_veicUF.Value = _danfeDataSet.transp[0].veiUF;
            _p_Documento.Value = _danfeDataSet.transp[0].documento;
            _p_TranspEnder.Value = _danfeDataSet.transp[0].xEnder;
            _p_TranspMun.Value = _danfeDataSet.transp[0].xMun;
            _p_TranspUF.Value = _danfeDataSet.transp[0].UF;
            _p_TranspIE.Value = _danfeDataSet.transp[0].IE;

            _p_TranspQtdVol.Value = _danfeDataSet.vol[0].qVol;
            _p_TranspEsp.Value = _danfeDataSet.vol[0].esp;
            _p_TranspMarca.Value = _danfeDataSet.vol[0].marca;
            _p_TranspNumVol.Value = _danfeDataSet.vol[0].nVol;
            _p_TranspPesoBruto.Value = _danfeDataSet.vol[0].pesoB;
            _p_TranspPesoLiq.Value = _danfeDataSet.vol[0].pesoL;
        }
        #endregion

        #region Evento Before print Divisão VII (Infomações complementares)
        /// <summary>
        /// Shows the overflow part of the complementary text once it exceeds 840 characters. The
        /// cut is at the last space within the first 840 characters, the same index
        /// PageFooter1_BeforePrint uses, so the footer shows the text before that space and this
        /// band the rest, prefixed with "...". Example: 900 characters with the last space at index
        /// 835 give the footer characters 0 to 834 plus "...", and this band "..." plus characters
        /// 836 onward once TrimStart drops the space.
        /// </summary>
        private void DivisaoVII_BeforePrint(object sender, EventArgs e)
        {
            StringBuilder _infAdd = SetInfAdd();
            if (_infAdd.ToString().Length > 840)
            {
                int lastSpace = _infAdd.ToString().Substring(0, 840).LastIndexOf(" ");
                _p_InfComplAdd.Value = $"...{_infAdd.ToString().Substring(lastSpace).TrimStart()}";
                // The footer hides this band when the text fits in 840 characters; this branch is
                // the only place that makes it visible.
                DivisaoVII.Visible = true;
            }
        }
        #endregion

        #region Informações Locais de Entrega
        /// <summary>
        /// Fills the shared Divisão II parameters with the delivery place from row 0 of entrega and
        /// shows the band. It returns without changes when UF is null or empty. The document is
        /// CNPJ unless that is null or whitespace, in which case CPF is used even if it is empty
        /// too.
        /// </summary>
        private void GenerateDataEntrega()
        {
            string strDocumento;

            if (string.IsNullOrEmpty(_danfeDataSet.entrega[0].UF))
                return;

            if (!string.IsNullOrWhiteSpace(_danfeDataSet.entrega[0].CNPJ))
            {
                strDocumento = _danfeDataSet.entrega[0].CNPJ;
            }
            else
            {
                strDocumento = _danfeDataSet.entrega[0].CPF;
            }

            lblInfosLocEntrTitle.Text = "INFORMAÇÕES DO LOCAL DE ENTREGA";
            _p_NomeEntr.Value = _danfeDataSet.entrega[0].xNome;
            // Unlike the recipient address, the parts are joined with single spaces and no comma,
            // e.g. "A 1 B".
            _p_EnderEntr.Value = _danfeDataSet.entrega[0].xLgr + " " + _danfeDataSet.entrega[0].nro + " " + _danfeDataSet.entrega[0].xCpl;
            _p_MunEntr.Value = _danfeDataSet.entrega[0].xMun;
            _p_CNPJEntr.Value = strDocumento;
            _p_BairroEntr.Value = _danfeDataSet.entrega[0].xBairro;
            _p_UFEntr.Value = _danfeDataSet.entrega[0].UF;
            _p_IEEntr.Value = _danfeDataSet.entrega[0].IE;
            _p_CEPEntr.Value = _danfeDataSet.entrega[0].CEP;
            _p_FoneEntr.Value = _danfeDataSet.entrega[0].fone;
            DivisaoII.Visible = true;
        }

        /// <summary>
        /// Same as the delivery filler but for the pickup place in row 0 of retirada. It returns
        /// only when both cMun and UF are null or empty, so either one being present is enough to
        /// show the block.
        /// </summary>
        private void GenerateDataRetirada()
        {
            if ((string.IsNullOrEmpty(_danfeDataSet.retirada[0].cMun)) && (string.IsNullOrEmpty(_danfeDataSet.retirada[0].UF)))
                return;

            lblInfosLocEntrTitle.Text = "INFORMAÇÕES DO LOCAL DE RETIRADA";
            _p_NomeEntr.Value = _danfeDataSet.retirada[0].xNome;
            _p_EnderEntr.Value = _danfeDataSet.retirada[0].xLgr + " " + _danfeDataSet.retirada[0].nro + " " + _danfeDataSet.retirada[0].xCpl;
            _p_MunEntr.Value = _danfeDataSet.retirada[0].xMun;
            // Here CPF takes priority and CNPJ is the fallback, the reverse of the delivery order.
            _p_CNPJEntr.Value = !string.IsNullOrEmpty(_danfeDataSet.retirada[0].CPF) ? _danfeDataSet.retirada[0].CPF : _danfeDataSet.retirada[0].CNPJ;
            _p_BairroEntr.Value = _danfeDataSet.retirada[0].xBairro;
            _p_UFEntr.Value = _danfeDataSet.retirada[0].UF;
            _p_IEEntr.Value = _danfeDataSet.retirada[0].IE;
            _p_CEPEntr.Value = _danfeDataSet.retirada[0].CEP;
            _p_FoneEntr.Value = _danfeDataSet.retirada[0].fone;
            DivisaoII.Visible = true;
        }
        #endregion

        /// <summary>
        /// True only for zero records; CriaTabelaDuplicatas uses it to print a single line with no
        /// duplicate data.
        /// </summary>
        private bool ImprimirLinhaVazia(int quantidadeRegistros)
        {
            return quantidadeRegistros == 0;
        }

        #region Evento InitializeParameters

        /// <summary>
        /// Binds every _p_ field to the report parameter with the given name. NFe_StartPage calls
        /// it each time a page starts, so the handlers write to parameters of the report being
        /// prepared. Each string must match a parameter name in the layout.
        /// </summary>
        private void InitializeParameters()
        {
            this._p_NomeEmit = this.Report.GetParameterByName("p_NomeEmit");
            this._p_EndEmit = this.Report.GetParameterByName("p_EndEmit");
            this._p_CidadeUFEmit = this.Report.GetParameterByName("p_CidadeUFEmit");
            this._p_CepEmit = this.Report.GetParameterByName("p_CepEmit");
            this._p_TelEmit = this.Report.GetParameterByName("p_TelEmit");
            this._p_DtEmi = this.Report.GetParameterByName("p_DtEmi");
            this._p_Barcode2 = this.Report.GetParameterByName("p_Barcode2");
            this._p_IEEmit = this.Report.GetParameterByName("p_IEEmit");
            this._p_IESTEmit = this.Report.GetParameterByName("p_IESTEmit");
            this._p_CNPJEmit = this.Report.GetParameterByName("p_CNPJEmit");
            this._p_DtEntSai = this.Report.GetParameterByName("p_DtEntSai");
            this._p_HrSaida = this.Report.GetParameterByName("p_HrSaida");
            this._p_nDup = this.Report.GetParameterByName("p_nDup");
            this._p_DtVenc = this.Report.GetParameterByName("p_DtVenc");
            this._p_vDup = this.Report.GetParameterByName("p_vDup");
            this._p_NomeTransp = this.Report.GetParameterByName("p_NomeTransp");
            this._p_veicRNTC = this.Report.GetParameterByName("p_veicRNTC");
            this._p_veiPlaca = this.Report.GetParameterByName("p_veiPlaca");
            this._p_veicUF = this.Report.GetParameterByName("p_veicUF");
            this._p_Documento = this.Report.GetParameterByName("p_Documento");
            this._p_TranspEnder = this.Report.GetParameterByName("p_TranspEnder");
            this._p_TranspMun = this.Report.GetParameterByName("p_TranspMun");
            this._p_TranspUF = this.Report.GetParameterByName("p_TranspUF");
            this._p_TranspIE = this.Report.GetParameterByName("p_TranspIE");
            this._p_TranspQtdVol = this.Report.GetParameterByName("p_TranspQtdVol");
            this._p_TranspEsp = this.Report.GetParameterByName("p_TranspEsp");
            this._p_TranspMarca = this.Report.GetParameterByName("p_TranspMarca");
            this._p_TranspNumVol = this.Report.GetParameterByName("p_TranspNumVol");
            this._p_TranspPesoBruto = this.Report.GetParameterByName("p_TranpPesoBruto");
            this._p_TranspPesoLiq = this.Report.GetParameterByName("p_TranspPesoLiq");
            this._p_CST = this.Report.GetParameterByName("p_CST");
            this._p_PercIPI = this.Report.GetParameterByName("p_PercIPI");
            this._p_InfComplAdd = this.Report.GetParameterByName("p_InfComplAdd");
            this._p_TotalISSQN = this.Report.GetParameterByName("p_TotalISSQN");
            this._p_BCISSQN = this.Report.GetParameterByName("p_BCISSQN");
            this._p_VlrISSQN = this.Report.GetParameterByName("p_VlrISSQN");
            this._p_InfCompl = this.Report.GetParameterByName("p_InfCompl");
            this._p_MsgImpressao = this.Report.GetParameterByName("p_MsgImpressao");
            this._p_NomeEntr = this.Report.GetParameterByName("p_NomeEntr");
            this._p_CNPJEntr = this.Report.GetParameterByName("p_CNPJEntr");
            this._p_IEEntr = this.Report.GetParameterByName("p_IEEntr");
            this._p_EnderEntr = this.Report.GetParameterByName("p_EnderEntr");
            this._p_BairroEntr = this.Report.GetParameterByName("p_BairroEntr");
            this._p_CEPEntr = this.Report.GetParameterByName("p_CEPEntr");
            this._p_MunEntr = this.Report.GetParameterByName("p_MunEntr");
            this._p_UFEntr = this.Report.GetParameterByName("p_UFEntr");
            this._p_FoneEntr = this.Report.GetParameterByName("p_FoneEntr");
            this._p_numNF = this.Report.GetParameterByName("p_numNF");
            this._p_serie = this.Report.GetParameterByName("p_serie");
            this._p_tipoNF = this.Report.GetParameterByName("p_tipoNF");
            this._p_chaveNFe = this.Report.GetParameterByName("p_chaveNFe");
            this._p_natOper = this.Report.GetParameterByName("p_natOper");
            this._p_ProtAutorizacao = this.Report.GetParameterByName("p_ProtAutorizacao");
            this._p_DestNome = this.Report.GetParameterByName("p_DestNome");
            this._p_DestCNPJ = this.Report.GetParameterByName("p_DestCNPJ");
            this._p_DestEndereco = this.Report.GetParameterByName("p_DestEndereco");
            this._p_DestBairro = this.Report.GetParameterByName("p_DestBairro");
            this._p_DestCEP = this.Report.GetParameterByName("p_DestCEP");
            this._p_DestMunicipio = this.Report.GetParameterByName("p_DestMunicipio");
            this._p_DestFone = this.Report.GetParameterByName("p_DestFone");
            this._p_DestUF = this.Report.GetParameterByName("p_DestUF");
            this._p_DestIE = this.Report.GetParameterByName("p_DestIE");
            this._p_vlrBC = this.Report.GetParameterByName("p_vlrBC");
            this._p_vlrICMS = this.Report.GetParameterByName("p_vlrICMS");
            this._p_BCST = this.Report.GetParameterByName("p_BCST");
            this._p_ICMSST = this.Report.GetParameterByName("p_ICMSST");
            this._p_VlrTotalProd = this.Report.GetParameterByName("p_VlrTotalProd");
            this._p_VlrFrete = this.Report.GetParameterByName("p_VlrFrete");
            this._p_VlrSeguro = this.Report.GetParameterByName("p_VlrSeguro");
            this._p_VlrDesconto = this.Report.GetParameterByName("p_VlrDesconto");
            this._p_VlrOutro = this.Report.GetParameterByName("p_VlrOutro");
            this._p_VlrTotalIPI = this.Report.GetParameterByName("p_VlrTotalIPI");
            this._p_VlrAproxTrib = this.Report.GetParameterByName("p_VlrAproxTrib");
            this._p_VlrTotalNF = this.Report.GetParameterByName("p_VlrTotalNF");
            this._p_modFrete = this.Report.GetParameterByName("p_modFrete");
            this._p_CodProd = this.Report.GetParameterByName("p_CodProd");
            this._p_DescProd = this.Report.GetParameterByName("p_DescProd");
            this._p_NCM = this.Report.GetParameterByName("p_NCM");
            this._p_CFOP = this.Report.GetParameterByName("p_CFOP");
            this._p_UnidadeProd = this.Report.GetParameterByName("p_UnidadeProd");
            this._p_QtdeProd = this.Report.GetParameterByName("p_QtdeProd");
            this._p_VlrUnitario = this.Report.GetParameterByName("p_VlrUnitario");
            this._p_VlrTotalUnidProd = this.Report.GetParameterByName("p_VlrTotalUnidProd");
            this._p_BCICMSProd = this.Report.GetParameterByName("p_BCICMSProd");
            this._p_VlrIPI = this.Report.GetParameterByName("p_VlrIPI");
            this._p_PercICMS = this.Report.GetParameterByName("p_PercICMS");
            this._p_IM = this.Report.GetParameterByName("p_IM");
            this._p_VlrAproxTribProd = this.Report.GetParameterByName("p_VlrAproxTribProd");
            this._p_vlrICMSProd = this.Report.GetParameterByName("p_vlrICMSProd");
            this._p_infAdProd = this.Report.GetParameterByName("p_infAdProd");
            this._p_NomeFant = this.Report.GetParameterByName("p_NomeFant");
        }
        #endregion

        #region Evento Before print Logotipo
        /// <summary>
        /// Decodes the logo bytes from the print options into the picture object. When the array is
        /// null or empty, the picture keeps whatever the layout holds. Bytes that are not a
        /// readable image make the Bitmap constructor throw.
        /// </summary>
        private void LogoNFe_BeforePrint(object sender, EventArgs e)
        {
            if (_dadosDanfe.LogoBinary != null && _dadosDanfe.LogoBinary.Length != 0)
            {
                MemoryStream imageStream = new MemoryStream(_dadosDanfe.LogoBinary);
                logoNFe.Image = new Bitmap(imageStream);
            }
        }
        #endregion

        /// <summary>
        /// Runs when a report page starts: it rebinds the parameter fields, then turns the
        /// watermark off when the options ask for none; otherwise the layout's watermark setting
        /// stays.
        /// </summary>
        private void NFe_StartPage(object sender, EventArgs e)
        {
            InitializeParameters();

            #region Remove Watermark
            if (!_dadosDanfe.ImprimeMarcaDagua)
            {
                NFe.Watermark.Enabled = false;
            }
            #endregion
        }
        #region Evento Before print Page Footer 1
        /// <summary>
        /// Fills the footer: the municipal registration from row 0 of emit, the ISSQN totals when
        /// an ISSQN row exists, the complementary text, the print message, and the visibility of
        /// the footer image and label.
        /// </summary>
        private void PageFooter1_BeforePrint(object sender, EventArgs e)
        {
            #region Footer - Inscrição Municipal emitente
            _p_IM.Value = _danfeDataSet.emit[0].IM;
            #endregion

            #region Footer - ISSQN
            if (_danfeDataSet.ISSQN.Count > 0)
            {
                // Values are read by column through the row indexer and turned into text with
                // ToString, so a DBNull prints as an empty string.
                _p_TotalISSQN.Value = _danfeDataSet.ISSQN[0][_danfeDataSet.ISSQN.vServColumn].ToString();
                _p_BCISSQN.Value = _danfeDataSet.ISSQN[0][_danfeDataSet.ISSQN.vBCColumn].ToString();
                _p_VlrISSQN.Value = _danfeDataSet.ISSQN[0][_danfeDataSet.ISSQN.vISSColumn].ToString();
            }
            #endregion

            #region Footer - Informações Complementares
            StringBuilder _infAdd = SetInfAdd();

            // Up to 840 characters the whole text fits here. DivisaoVII is hidden and its height
            // is added to DivisaoVI, which takes over that space.
            if (_infAdd.ToString().Length < 841)
            {
                _p_InfCompl.Value = _infAdd.ToString();
                DivisaoVII.Visible = false;
                DivisaoVI.Height += DivisaoVII.Height;
            }
            else
            {
                // Cuts at the last space inside the first 840 characters so no word is split, and
                // marks the cut with "..."; DivisaoVII prints the remainder starting from the same
                // index.
                int lastSpace = _infAdd.ToString().Substring(0, 840).LastIndexOf(" ");
                _p_InfCompl.Value = _infAdd.ToString().Substring(0, lastSpace).TrimEnd() + "...";
            }
            #endregion

            #region Footer - Mensagem Impressão
            if (!string.IsNullOrEmpty(_dadosDanfe.Mensagem))
            {
                // Each "|" becomes a line break and outer whitespace is trimmed, so "A|B " prints
                // as two lines, "A" and "B".
                _p_MsgImpressao.Value = _dadosDanfe.Mensagem.Replace("|", "\n").Trim();
            }
            #endregion

            #region Remove rodapé
            // With the flag off, both the footer image and its message label are hidden; with it
            // on, their layout visibility is left untouched.
            if (!_dadosDanfe.ImprimeRodape)
            {
                imgRodape.Visible = false;
                lblMsgRodape.Visible = false;
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Fills the page header: the emitter identity, the receipt stub, the access key and the
        /// authorization protocol. For two emission cases it also rewrites the protocol area. After
        /// the first prepared page it hides the receipt fields and moves the containers up to
        /// reclaim their height.
        /// </summary>
        private void PageHeader_BeforePrint(object sender, EventArgs e)
        {
            string endereco, cidadeUfPais, cepEmit, telEmit;

            #region Oculta Campos Recebimento do Produto
            // Once more than one page has been prepared, the summed heights of three labels are
            // subtracted from the header. Containers 6, 8 and 10 move up by the same amount, and
            // Containers 1 to 3 go to the top. The sum includes lblNatOpTitle, which stays
            // visible.
            if (this.Report.PreparedPages.Count > 1)
            {
                float height = lblRecebProdTitle.Height + lblDataRecebTitle.Height + lblNatOpTitle.Height;

                lblRecebProdTitle.Visible = false;
                txtRecebNomeEmit.Visible = false;
                lblDataRecebTitle.Visible = false;

                PageHeader.Height -= height;

                Container1.Top = 0;
                Container2.Top = 0;
                Container3.Top = 0;
                Container6.Top -= height;
                Container8.Top -= height;
                Container10.Top -= height;
            }
            #endregion

            #region Recibo de entrega
            _p_numNF.Value = _danfeDataSet.NFe[0].nNF;
            _p_serie.Value = _danfeDataSet.NFe[0].serie;
            _p_tipoNF.Value = _danfeDataSet.NFe[0].tpNF;
            // Example: xLgr "A", nro "1", xCpl "B", xBairro "C" give "A, 1 B - C". An empty xCpl
            // or xBairro drops that part together with its separator.
            endereco = _danfeDataSet.emit[0].xLgr + ", " + _danfeDataSet.emit[0].nro;
            if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].xCpl)) endereco += $@" {_danfeDataSet.emit[0].xCpl}";
            if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].xBairro)) endereco += $@" - {_danfeDataSet.emit[0].xBairro}";

            // Built as "xMun/UF - xPais"; the CEP and phone get "CEP: " and "TEL: " prefixes.
            cidadeUfPais = _danfeDataSet.emit[0].xMun + "/" + _danfeDataSet.emit[0].UF + " - " + _danfeDataSet.emit[0].xPais;
            cepEmit = $"CEP: {_danfeDataSet.emit[0].CEP}";
            telEmit = $"TEL: {_danfeDataSet.emit[0].fone}";
            #endregion

            #region Informações Emitente
            // Upper-cased trade name, falling back to the legal name when xFant is null or empty.
            _p_NomeFant.Value = string.IsNullOrEmpty(_danfeDataSet.emit[0].xFant) ? _danfeDataSet.emit[0].xNome.ToUpper() : _danfeDataSet.emit[0].xFant.ToUpper();
            _p_DestNome.Value = _danfeDataSet.dest[0].xNome;
            _p_VlrTotalNF.Value = _danfeDataSet.total[0].vNF;
            _p_NomeEmit.Value = _danfeDataSet.emit[0].xNome;
            _p_EndEmit.Value = endereco;
            _p_CidadeUFEmit.Value = cidadeUfPais;
            _p_CepEmit.Value = cepEmit;
            _p_TelEmit.Value = telEmit;
            _p_IEEmit.Value = _danfeDataSet.emit[0].IE;
            _p_IESTEmit.Value = _danfeDataSet.emit[0].IEST;
            _p_CNPJEmit.Value = _danfeDataSet.emit[0].CNPJ;
            // Spaces are removed from the access key, so "1234 5678" prints as "12345678".
            _p_chaveNFe.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
            _p_natOper.Value = _danfeDataSet.NFe[0].natOp;
            _p_ProtAutorizacao.Value = _danfeDataSet.NFe[0].nProt + " " + _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
            #endregion

            // Reset on every header, so the second barcode stays hidden unless the tpEmis "5"
            // branch below fills it.
            Barcode2.Visible = false;
            _p_Barcode2.Value = String.Empty;

            #region Se for DANFE de contingência do tipo DPEC, preenche os novos campos
            // With tpEmis "4" and cStat "124", only the protocol title text changes and the site
            // title is hidden; the protocol value set above stays.
            if (_danfeDataSet.NFe[0].tpEmis.Equals("4") && _danfeDataSet.NFe[0].cStat.Equals("124"))
            {
                lblProtAutTitle.Text = "NÚMERO DE REGISTRO DPEC";
                lblSiteTitle.Visible = false;
            }
            else if (_danfeDataSet.NFe[0].tpEmis.Equals("5"))
            {
                // Builds the digits for Barcode2 in this order: cUF padded to two digits (or "99"
                // when the recipient UF is "EX"), tpEmis, the recipient CPF column padded to 14,
                // vNF without separators padded to 14, an ICMS flag, an ST flag, and the two-digit
                // emission day. A mod-11 check digit is then appended to the end.
                StringBuilder chaveNFe = new StringBuilder();
                string cUF = (_danfeDataSet.dest[0].UF.ToUpper().Equals("EX")) ? "99" : _danfeDataSet.NFe[0].cUF.PadLeft(2, '0');
                cUF += _danfeDataSet.NFe[0].tpEmis;
                cUF += _danfeDataSet.dest[0].CPF.ToString("ClearMask").PadLeft(14, '0');
                // Example: vNF "1234,56" becomes "123456" and then "00000000123456".
                cUF += _danfeDataSet.total[0].vNF.Replace(",", "").Replace(".", "").PadLeft(14, '0');
                // "1" when vICMS is nonblank and parses, in the current culture, to more than
                // zero, otherwise "2"; vST is treated the same way on the next line.
                cUF += !string.IsNullOrEmpty(_danfeDataSet.total[0].vICMS.Trim()) && Convert.ToDouble(_danfeDataSet.total[0].vICMS) > 0 ? "1" : "2";
                cUF += !string.IsNullOrEmpty(_danfeDataSet.total[0].vST.Trim()) && Convert.ToDouble(_danfeDataSet.total[0].vST) > 0 ? "1" : "2";
                // The formatted dEmi is parsed back so only its day is used; the 5th becomes "05".
                cUF += Convert.ToDateTime(_danfeDataSet.NFe[0].dEmi.FormatToDateTimeString()).Day.ToString().PadLeft(2, '0');

                // The check digit covers every digit appended before it.
                cUF += _utilDanfeGenerator.CalcularDigitoVerificadorMod11(cUF).ToString();

                // Groups the digits in fours, separated by spaces, for lblInfProt. With a
                // two-digit cUF and values that fit their padding, the key has 2+1+14+14+1+1+2 =
                // 35 digits; the check digit makes 36, which splits into nine groups. Substring(i,
                // 4) needs the length to be a multiple of four.
                for (int i = 0; i < cUF.Length; i += 4)
                    chaveNFe.Append(cUF.Substring(i, 4) + " ");

                Barcode2.Visible = true;
                // The barcode gets the ungrouped digits; only the label shows the spaced form.
                _p_Barcode2.Value = cUF;
                lblProtAutTitle.Text = "DADOS DA NF-E";
                lblInfProt.Text = chaveNFe.ToString().Trim();
                // The consultation title, the site label and the site title are hidden while this
                // branch shows the key data in the protocol area.
                lblConsultAutTitle.Visible = false;
                lblHtmlFazenda.Visible = false;
                lblSiteTitle.Visible = false;
            }
            #endregion
        }

        /// <summary>
        /// Concatenates six infAd columns of row 0 in a fixed order: obsCont, xJust, dhCont,
        /// infCpl, infAdFisco, entrega. Each is upper-cased and trimmed, with no separator between
        /// them, so "abc" and "def" give "ABCDEF". With no infAd rows it returns an empty builder.
        /// Both callers build it anew from the same data, so they split the same text.
        /// </summary>
        private StringBuilder SetInfAdd()
        {
            StringBuilder _infAdd = new StringBuilder();
            if (_danfeDataSet.infAd.Count > 0)
            {
                _infAdd.Append(_danfeDataSet.infAd[0][_danfeDataSet.infAd.obsContColumn].ToString().ToUpper().Trim());
                _infAdd.Append(_danfeDataSet.infAd[0][_danfeDataSet.infAd.xJustColumn].ToString().ToUpper().Trim());
                _infAdd.Append(_danfeDataSet.infAd[0][_danfeDataSet.infAd.dhContColumn].ToString().ToUpper().Trim());
                _infAdd.Append(_danfeDataSet.infAd[0][_danfeDataSet.infAd.infCplColumn].ToString().ToUpper().Trim());
                _infAdd.Append(_danfeDataSet.infAd[0][_danfeDataSet.infAd.infAdFiscoColumn].ToString().ToUpper().Trim());
                _infAdd.Append(_danfeDataSet.infAd[0][_danfeDataSet.infAd.entregaColumn].ToString().ToUpper().Trim());
            }
            return _infAdd;
        }

        #region Evento Table 1 - Manual Build
        /// <summary>
        /// Builds the product table by hand. Header row 0 prints once, then each product prints row
        /// 1 with its parameters, plus row 2 holding its additional information when that text is
        /// non-empty. Each PrintRow and PrintColumns pair emits the row as it stands at that
        /// moment, so parameters must be set before the call. Example: three products, one with
        /// infAdProd, print 1 + 3 + 1 = 5 rows.
        /// </summary>
        private void Table1_ManualBuild(object sender, EventArgs e)
        {
            Table1.PrintRow(0);
            Table1.PrintColumns();

            for (int i = 0; i < _danfeDataSet.prod.Count; i++)
            {
                _p_CodProd.Value = _danfeDataSet.prod[i].cProd;
                _p_DescProd.Value = _danfeDataSet.prod[i].xProd;
                _p_NCM.Value = _danfeDataSet.prod[i].NCM;
                _p_CST.Value = _danfeDataSet.prod[i].CST;
                _p_CFOP.Value = _danfeDataSet.prod[i].CFOP;
                // Unit and quantity come from the uTrib and qTrib columns.
                _p_UnidadeProd.Value = _danfeDataSet.prod[i].uTrib;
                _p_QtdeProd.Value = _danfeDataSet.prod[i].qTrib;
                _p_VlrUnitario.Value = _danfeDataSet.prod[i].vUnit;
                _p_VlrTotalUnidProd.Value = _danfeDataSet.prod[i].vTotal;
                _p_BCICMSProd.Value = _danfeDataSet.prod[i].vBC;
                _p_VlrAproxTribProd.Value = _danfeDataSet.prod[i].vTotTrib;
                _p_vlrICMSProd.Value = _danfeDataSet.prod[i].vICMS;
                _p_VlrIPI.Value = _danfeDataSet.prod[i].vIPI;
                _p_PercICMS.Value = _danfeDataSet.prod[i].pICMS;
                _p_PercIPI.Value = _danfeDataSet.prod[i].pIPI;

                Table1.PrintRow(1);
                Table1.PrintColumns();

                if (!string.IsNullOrEmpty(_danfeDataSet.prod[i].infAdProd))
                {
                    _p_infAdProd.Value = _danfeDataSet.prod[i].infAdProd;
                    Row3.Visible = true;

                    Table1.PrintRow(2);
                    Table1.PrintColumns();
                }
                else
                {
                    // Hiding Row3 changes the template row object itself, so a later product
                    // with information shows it again.
                    Row3.Visible = false;
                }
            }
        }
        #endregion
    }
}
