/*
 * Fills a landscape DANFE FastReport layout from a DanfeDataSet by handling report events and
 * writing values into named report parameters. Each page start re-fetches the parameter objects.
 * The page header then writes issuer and note identification, and DivisaoI writes recipient,
 * invoice and installment, tax total and transport data. Table1 emits one row per product, and the
 * data footer writes ISSQN and the complementary information. The complementary text is split into
 * fixed-size chunks up front, and three fields shared by the header and footer handlers decide
 * which chunk, if any, a footer shows. Except for prod and dup, only the first row of each dataset
 * table is read, and NFe and emit must hold at least one row because they are indexed at [0]
 * without a check.
 */
using DanfeGenerator.Extensions;
using DanfeGenerator.Models;
using FastReport;
using FastReport.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DanfeGenerator.FastReport.NFePaisagem
{
    /// <summary>
    /// Subclass of the DanfeNfePaisagem layout that binds its bands and table to one DanfeDataSet
    /// through event handlers wired in the constructor.
    /// </summary>
    public class DanfeNfePaisagemReport : DanfeNfePaisagem
    {
        /// <summary>
        /// Position in _infoComplementares of the next chunk to print; it only grows, by one per
        /// chunk shown.
        /// </summary>
        private int index_informacao_complementar = 0;
        /// <summary>
        /// Counts DataFooter1 BeforePrint calls; the header handler and the chunk printing compare
        /// against it.
        /// </summary>
        private int metodos_inicializados = 0;
        /// <summary>
        /// Set by the header once at least one footer has printed, and cleared when a chunk is
        /// shown; it lets the next footer show the following chunk.
        /// </summary>
        private bool cabecalho_impresso = false;

        /// <summary>
        /// Complementary text already cut into chunks of at most 879 characters; stays empty when
        /// there is no infAd row or its infCpl is null or whitespace.
        /// </summary>
        private List<string> _infoComplementares = new List<string>();
        /// <summary>
        /// Source of every value written to the report; it is read and never modified here.
        /// </summary>
        private readonly DanfeDataSet _danfeDataSet;

        /// <summary>
        /// Footer call count at which the first chunk is shown even though no header has set
        /// cabecalho_impresso.
        /// </summary>
        private const int QUANTIDADE_METODOS_INICIALIZADOS_ANTES_DO_RODAPE = 4;
        /// <summary>
        /// Maximum characters per complementary-information chunk, so each footer's text box
        /// receives at most this much text.
        /// </summary>
        private const int QUANTIDADE_CARACTERES_CAIXA_TEXTO_INFORMACOES_COMPLEMENTARES = 879;

        /// <summary>
        /// Cached report parameters, one per bound field; all are null until InitializeParameters
        /// runs on the first StartPage, so every handler below depends on that event firing first.
        /// </summary>
        private Parameter _p_AliqIcmsProd;
        private Parameter _p_AliqIpiProd;
        private Parameter _p_BairroDest;
        private Parameter _p_Barcode;
        private Parameter _p_BaseICMS;
        private Parameter _p_CalcIcmsProd;
        private Parameter _p_CalcIssqn;
        private Parameter _p_CepDest;
        private Parameter _p_CfopProd;
        private Parameter _p_Chave;
        private Parameter _p_CnpjDest;
        private Parameter _p_CnpjEmit;
        private Parameter _p_CnpjTransp;
        private Parameter _p_CodAntt;
        private Parameter _p_CodProd;
        private Parameter _p_CstProd;
        private Parameter _p_DescProd;
        private Parameter _p_DtEmis;
        private Parameter _p_DtEntrSaid;
        private Parameter _p_DtVencDupl;
        private Parameter _p_DtVencDupl2;
        private Parameter _p_DtVencDupl3;
        private Parameter _p_DtVencDupl4;
        private Parameter _p_EnderDest;
        private Parameter _p_EnderEmit;
        private Parameter _p_EnderTransp;
        private Parameter _p_EspecieTransp;
        private Parameter _p_FoneDest;
        private Parameter _p_FoneEmit;
        private Parameter _p_HoraSaida;
        private Parameter _p_IcmsST;
        private Parameter _p_IE;
        private Parameter _p_IEDest;
        private Parameter _p_IETransp;
        private Parameter _p_IETrib;
        private Parameter _p_InfoCompl;
        private Parameter _p_InscMun;
        private Parameter _p_MarcaVeic;
        private Parameter _p_MunicipioDest;
        private Parameter _p_MunTransp;
        private Parameter _p_NatOp;
        private Parameter _p_NcmProd;
        private Parameter _p_nNF;
        private Parameter _p_NomeDest;
        private Parameter _p_NomeEmit;
        private Parameter _p_NomeTransp;
        private Parameter _p_NumDupl;
        private Parameter _p_NumDupl2;
        private Parameter _p_NumDupl3;
        private Parameter _p_NumDupl4;
        private Parameter _p_NumFatura;
        private Parameter _p_NumVeic;
        private Parameter _p_OutrasDesp;
        private Parameter _p_PesoBruto;
        private Parameter _p_PesoLiq;
        private Parameter _p_PlacaVeic;
        private Parameter _p_ProtAut;
        private Parameter _p_QtdProd;
        private Parameter _p_QtdTransp;
        private Parameter _p_ReservFisco;
        private Parameter _p_SerieNF;
        private Parameter _p_TipoFrete;
        private Parameter _p_TipoNF;
        private Parameter _p_UFDest;
        private Parameter _p_UFTransp;
        private Parameter _p_UfVeiculo;
        private Parameter _p_UnProd;
        private Parameter _p_VlrAproxTrib;
        private Parameter _p_VlrDescImp;
        private Parameter _p_VlrDesconto;
        private Parameter _p_VlrDup;
        private Parameter _p_VlrDup2;
        private Parameter _p_VlrDup3;
        private Parameter _p_VlrDup4;
        private Parameter _p_VlrFatura;
        private Parameter _p_VlrFrete;
        private Parameter _p_VlrICMS;
        private Parameter _p_VlrIcmsProd;
        private Parameter _p_VlrIcmsSubs;
        private Parameter _p_VlrIpiProd;
        private Parameter _p_VlrIssqn;
        private Parameter _p_VlrLiquido;
        private Parameter _p_VlrSeguro;
        private Parameter _p_VlrTotalNota;
        private Parameter _p_VlrTotIPI;
        private Parameter _p_VlrTotProd;
        private Parameter _p_VlrTotProdImp;
        private Parameter _p_VlrTotServ;
        private Parameter _p_VlrUnitProd;

        /// <summary>
        /// Stores the dataset, prepares the complementary chunks and attaches the handlers; nothing
        /// is printed until FastReport raises the events.
        /// </summary>
        public DanfeNfePaisagemReport(DanfeDataSet danfeDataSet)
        {
            // Sets the process-wide default culture for threads without an explicit one to
            // whatever CultureInfoExtensions.GetCultureInfo returns; this affects more than this
            // report.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
            _danfeDataSet = danfeDataSet;

            // Only the first infAd row's infCpl is split; further rows are ignored.
            if (_danfeDataSet.infAd.Any())
                _infoComplementares = QuebrarTextoEmPartes(_danfeDataSet.infAd[0].infCpl, QUANTIDADE_CARACTERES_CAIXA_TEXTO_INFORMACOES_COMPLEMENTARES);

            // StartPage must run before the band handlers, since it is the only place the _p_
            // fields get assigned.
            NFePaisagem.StartPage += new EventHandler(NFePaisagem_StartPage);
            Header.BeforePrint += new EventHandler(DataHeader_BeforePrint);
            DivisaoI.BeforePrint += new EventHandler(DivisaoI_BeforePrint);
            Table1.ManualBuild += new EventHandler(Table1_ManualBuild);
            DataFooter1.BeforePrint += new EventHandler(DataFooter_BeforePrint);
        }

        /// <summary>
        /// Runs before each data footer prints and decides whether the complementary box gets the
        /// next chunk, keeps its value, or is cleared.
        /// </summary>
        private void DataFooter_BeforePrint(object sender, EventArgs e)
        {
            // The increment must come before the checks, because ImprimeInformacoesComplementares
            // tests for exactly 4 on the fourth call.
            metodos_inicializados++;

            // Clearing happens first, so when chunks are exhausted after a header, the box is
            // blanked and the print step below finds nothing left to add.
            ImpedirRegistrosDuplicados();

            // With no infAd row, neither the reserved-fisco field nor any chunk is written.
            if (_danfeDataSet.infAd.Any())
            {
                _p_ReservFisco.Value = _danfeDataSet.infAd[0].infAdFisco;
                ImprimeInformacoesComplementares();
            }

            // ISSQN and municipal registration are refreshed on every footer, independent of the
            // complementary information.
            ImprimeCalcIssqn();
        }

        /// <summary>
        /// Writes the ISSQN totals from the first ISSQN row when one exists; otherwise those
        /// parameters keep their previous values.
        /// </summary>
        private void ImprimeCalcIssqn()
        {
            if (_danfeDataSet.ISSQN.Any())
            {
                _p_VlrTotServ.Value = _danfeDataSet.ISSQN[0].vServ;
                _p_CalcIssqn.Value = _danfeDataSet.ISSQN[0].vBC;
                _p_VlrIssqn.Value = _danfeDataSet.ISSQN[0].vISS;
            }
            // Always read, so emit must have at least one row even when there is no ISSQN.
            _p_InscMun.Value = _danfeDataSet.emit[0].IM;
        }

        /// <summary>
        /// Shows the next chunk either on the fourth footer call or on any later footer that
        /// follows a header, while unused chunks remain.
        /// </summary>
        private void ImprimeInformacoesComplementares()
        {
            // Example with three chunks: the fourth footer shows chunk 0 and sets the index to 1.
            // Each footer after a header then shows chunk 1, then chunk 2. A footer after that
            // finds the index at 3, and ImpedirRegistrosDuplicados clears the box instead.
            if ((_infoComplementares.Any() && QUANTIDADE_METODOS_INICIALIZADOS_ANTES_DO_RODAPE == metodos_inicializados) ||
                (_infoComplementares.Any() && index_informacao_complementar < _infoComplementares.Count && cabecalho_impresso))
            {
                // The parameter keeps this value until another chunk or a clear overwrites it, so
                // footers that meet neither condition repeat the current text.
                _p_InfoCompl.Value = _infoComplementares[index_informacao_complementar];
                index_informacao_complementar++;
                // Requires another header print before the following chunk can be shown.
                cabecalho_impresso = false;
            }
        }

        /// <summary>
        /// Once every chunk has been shown and a header has printed since, blanks the complementary
        /// box so the last chunk is not repeated.
        /// </summary>
        private void ImpedirRegistrosDuplicados()
        {
            // Also true with zero chunks, because the index 0 is already not less than the count
            // 0.
            if (index_informacao_complementar >= _infoComplementares.Count && cabecalho_impresso)
            {
                _p_InfoCompl.Value = string.Empty;
            }
        }

        /// <summary>
        /// Cuts text into consecutive fixed-length slices and trims each one; null or whitespace
        /// input gives an empty list.
        /// </summary>
        private static List<string> QuebrarTextoEmPartes(string texto, int tamanhoMaximoParte)
        {
            var partes = new List<string>();

            // Example with 2000 characters and size 879: slices start at 0, 879 and 1758, giving
            // 879, 879 and 242 characters before trimming.
            if (!string.IsNullOrWhiteSpace(texto))
            {
                for (var i = 0; i < texto.Length; i += tamanhoMaximoParte)
                {
                    // The last slice is taken to the end of the text, because Substring with a
                    // length past the end would throw.
                    if ((i + tamanhoMaximoParte) > texto.Length)
                    {
                        // Trimming can make a slice shorter than the maximum, or empty if the
                        // slice was all whitespace.
                        partes.Add(texto.Substring(i).Trim());
                    }
                    else
                    {
                        partes.Add(texto.Substring(i, tamanhoMaximoParte).Trim());
                    }
                }
            }

            return partes;
        }

        /// <summary>
        /// Fills the issuer and note identification block each time the page header prints, and
        /// flags that a header has appeared after a footer.
        /// </summary>
        private void DataHeader_BeforePrint(object sender, EventArgs e)
        {
            // The first header on the first page runs before any footer, so it never sets the
            // flag; only later headers let a footer advance to the next chunk.
            if (metodos_inicializados > 0) cabecalho_impresso = true;

            // Address is built as "xLgr, nro xCpl", followed by " - xBairro" and " - CEP" when
            // present, then " - xMun - UF". With an empty xCpl this leaves two spaces after the
            // number.
            string ender = _danfeDataSet.emit[0].xLgr + ", " + _danfeDataSet.emit[0].nro + " " + _danfeDataSet.emit[0].xCpl;
            if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].xBairro)) ender += " - " + _danfeDataSet.emit[0].xBairro;
            if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].CEP)) ender += " - " + _danfeDataSet.emit[0].CEP;
            ender += " - " + _danfeDataSet.emit[0].xMun + " - " + _danfeDataSet.emit[0].UF;

            _p_NomeEmit.Value = _danfeDataSet.emit[0].xNome.ToUpper();
            _p_EnderEmit.Value = ender.ToUpper();
            // Without a phone number the parameter keeps whatever value it already had.
            if (!string.IsNullOrEmpty(_danfeDataSet.emit[0].fone)) _p_FoneEmit.Value = "FONE/FAX: " + _danfeDataSet.emit[0].fone;
            _p_TipoNF.Value = _danfeDataSet.NFe[0].tpNF;
            _p_nNF.Value = "Nº " + _danfeDataSet.NFe[0].nNF;
            _p_SerieNF.Value = "Série " + _danfeDataSet.NFe[0].serie;
            // The barcode and the printed key both use the access key with all spaces removed.
            _p_Barcode.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
            _p_Chave.Value = _danfeDataSet.NFe[0].chave.Replace(" ", "");
            _p_NatOp.Value = _danfeDataSet.NFe[0].natOp;
            _p_ProtAut.Value = _danfeDataSet.NFe[0].nProt + " " + _danfeDataSet.NFe[0].dhRecbto.FormatToDateTimeString();
            _p_IE.Value = _danfeDataSet.emit[0].IE;
            _p_IETrib.Value = _danfeDataSet.emit[0].IEST;
            _p_CnpjEmit.Value = _danfeDataSet.emit[0].CNPJ;
        }

        /// <summary>
        /// Fills the recipient, invoice and installment, tax total and transport groups before
        /// DivisaoI prints; the four setters are independent of each other.
        /// </summary>
        private void DivisaoI_BeforePrint(object sender, EventArgs e)
        {
            SetDestDroup();
            SetDupFatGroup();
            SetCalcImpGroup();
            SetVolTranspGroup();
        }

        /// <summary>
        /// Looks up every parameter by name in the report definition, so each string must match a
        /// parameter name exactly.
        /// </summary>
        private void InitializeParameters()
        {
            _p_NomeEmit = Report.GetParameterByName("p_NomeEmit");
            _p_EnderEmit = Report.GetParameterByName("p_EnderEmit");
            _p_FoneEmit = Report.GetParameterByName("p_FoneEmit");
            _p_TipoNF = Report.GetParameterByName("p_TipoNF");
            _p_nNF = Report.GetParameterByName("p_nNF");
            _p_SerieNF = Report.GetParameterByName("p_SerieNF");
            _p_Chave = Report.GetParameterByName("p_Chave");
            _p_Barcode = Report.GetParameterByName("p_Barcode");
            _p_NatOp = Report.GetParameterByName("p_NatOp");
            _p_ProtAut = Report.GetParameterByName("p_ProtAut");
            _p_IE = Report.GetParameterByName("p_IE");
            _p_IETrib = Report.GetParameterByName("p_IETrib");
            _p_CnpjEmit = Report.GetParameterByName("p_CnpjEmit");
            _p_NomeDest = Report.GetParameterByName("p_NomeDest");
            _p_CnpjDest = Report.GetParameterByName("p_CnpjDest");
            _p_DtEmis = Report.GetParameterByName("p_DtEmis");
            _p_EnderDest = Report.GetParameterByName("p_EnderDest");
            _p_DtEntrSaid = Report.GetParameterByName("p_DtEntrSaid");
            _p_BairroDest = Report.GetParameterByName("p_BairroDest");
            _p_CepDest = Report.GetParameterByName("p_CepDest");
            _p_HoraSaida = Report.GetParameterByName("p_HoraSaida");
            _p_MunicipioDest = Report.GetParameterByName("p_MunicipioDest");
            _p_FoneDest = Report.GetParameterByName("p_FoneDest");
            _p_UFDest = Report.GetParameterByName("p_UFDest");
            _p_IEDest = Report.GetParameterByName("p_IEDest");
            _p_NumFatura = Report.GetParameterByName("p_NumFatura");
            _p_VlrFatura = Report.GetParameterByName("p_VlrFatura");
            _p_VlrDesconto = Report.GetParameterByName("p_VlrDesconto");
            _p_VlrLiquido = Report.GetParameterByName("p_VlrLiquido");
            _p_NumDupl = Report.GetParameterByName("p_NumDupl");
            _p_DtVencDupl = Report.GetParameterByName("p_DtVencDupl");
            _p_VlrDup = Report.GetParameterByName("p_VlrDup");
            _p_NumDupl2 = Report.GetParameterByName("p_NumDupl2");
            _p_DtVencDupl2 = Report.GetParameterByName("p_DtVencDupl2");
            // The value parameters of the second to fourth installments are looked up as
            // p_VlrDupl2 to p_VlrDupl4, unlike the p_VlrDup name used for the first.
            _p_VlrDup2 = Report.GetParameterByName("p_VlrDupl2");
            _p_NumDupl3 = Report.GetParameterByName("p_NumDupl3");
            _p_DtVencDupl3 = Report.GetParameterByName("p_DtVencDupl3");
            _p_VlrDup3 = Report.GetParameterByName("p_VlrDupl3");
            _p_NumDupl4 = Report.GetParameterByName("p_NumDupl4");
            _p_DtVencDupl4 = Report.GetParameterByName("p_DtVencDupl4");
            _p_VlrDup4 = Report.GetParameterByName("p_VlrDupl4");
            _p_BaseICMS = Report.GetParameterByName("p_BaseICMS");
            _p_VlrICMS = Report.GetParameterByName("p_VlrICMS");
            _p_IcmsST = Report.GetParameterByName("p_IcmsST");
            _p_VlrIcmsSubs = Report.GetParameterByName("p_VlrIcmsSubs");
            _p_VlrTotProdImp = Report.GetParameterByName("p_VlrTotProdImp");
            _p_VlrFrete = Report.GetParameterByName("p_VlrFrete");
            _p_VlrSeguro = Report.GetParameterByName("p_VlrSeguro");
            _p_VlrDescImp = Report.GetParameterByName("p_VlrDescImp");
            _p_OutrasDesp = Report.GetParameterByName("p_OutrasDesp");
            _p_VlrTotIPI = Report.GetParameterByName("p_VlrTotIPI");
            _p_VlrAproxTrib = Report.GetParameterByName("p_VlrAproxTrib");
            _p_VlrTotalNota = Report.GetParameterByName("p_VlrTotalNota");
            _p_TipoFrete = Report.GetParameterByName("p_TipoFrete");
            _p_CodAntt = Report.GetParameterByName("p_CodAntt");
            _p_PlacaVeic = Report.GetParameterByName("p_PlacaVeic");
            _p_UFTransp = Report.GetParameterByName("p_UFTransp");
            _p_CnpjTransp = Report.GetParameterByName("p_CnpjTransp");
            _p_EnderTransp = Report.GetParameterByName("p_EnderTransp");
            _p_MunTransp = Report.GetParameterByName("p_MunTransp");
            _p_UfVeiculo = Report.GetParameterByName("p_UfVeiculo");
            _p_IETransp = Report.GetParameterByName("p_IETransp");
            _p_QtdTransp = Report.GetParameterByName("p_QtdTransp");
            _p_EspecieTransp = Report.GetParameterByName("p_EspecieTransp");
            _p_MarcaVeic = Report.GetParameterByName("p_MarcaVeic");
            _p_NumVeic = Report.GetParameterByName("p_NumVeic");
            _p_PesoBruto = Report.GetParameterByName("p_PesoBruto");
            _p_PesoLiq = Report.GetParameterByName("p_PesoLiq");
            _p_CodProd = Report.GetParameterByName("p_CodProd");
            _p_DescProd = Report.GetParameterByName("p_DescProd");
            _p_NcmProd = Report.GetParameterByName("p_NcmProd");
            _p_CstProd = Report.GetParameterByName("p_CstProd");
            _p_CfopProd = Report.GetParameterByName("p_CfopProd");
            _p_UnProd = Report.GetParameterByName("p_UnProd");
            _p_QtdProd = Report.GetParameterByName("p_QtdProd");
            _p_VlrUnitProd = Report.GetParameterByName("p_VlrUnitProd");
            _p_VlrTotProd = Report.GetParameterByName("p_VlrTotProd");
            _p_CalcIcmsProd = Report.GetParameterByName("p_CalcIcmsProd");
            _p_VlrIcmsProd = Report.GetParameterByName("p_VlrIcmsProd");
            _p_VlrIpiProd = Report.GetParameterByName("p_VlrIpiProd");
            _p_AliqIcmsProd = Report.GetParameterByName("p_AliqIcmsProd");
            _p_AliqIpiProd = Report.GetParameterByName("p_AliqIpiProd");
            _p_InscMun = Report.GetParameterByName("p_InscMun");
            _p_VlrTotServ = Report.GetParameterByName("p_VlrTotServ");
            _p_CalcIssqn = Report.GetParameterByName("p_CalcIssqn");
            _p_VlrIssqn = Report.GetParameterByName("p_VlrIssqn");
            _p_InfoCompl = Report.GetParameterByName("p_InfoCompl");
            _p_ReservFisco = Report.GetParameterByName("p_ReservFisco");
            _p_NomeTransp = Report.GetParameterByName("p_NomeTransp");
        }

        /// <summary>
        /// Runs at the start of every page and re-fetches all parameters each time.
        /// </summary>
        private void NFePaisagem_StartPage(object sender, EventArgs e)
        {
            InitializeParameters();
        }

        /// <summary>
        /// Copies the note totals from the first total row; with no total row the tax block keeps
        /// its previous values.
        /// </summary>
        private void SetCalcImpGroup()
        {
            if (_danfeDataSet.total.Any())
            {
                _p_BaseICMS.Value = _danfeDataSet.total[0].vBC;
                _p_VlrICMS.Value = _danfeDataSet.total[0].vICMS;
                _p_IcmsST.Value = _danfeDataSet.total[0].vBCST;
                _p_VlrIcmsSubs.Value = _danfeDataSet.total[0].vST;
                _p_VlrTotProdImp.Value = _danfeDataSet.total[0].vProd;
                _p_VlrFrete.Value = _danfeDataSet.total[0].vFrete;
                _p_VlrSeguro.Value = _danfeDataSet.total[0].vSeg;
                _p_VlrDescImp.Value = _danfeDataSet.total[0].vDesc;
                _p_OutrasDesp.Value = _danfeDataSet.total[0].vOutro;
                _p_VlrTotIPI.Value = _danfeDataSet.total[0].vIPI;
                _p_VlrAproxTrib.Value = _danfeDataSet.total[0].vTotTrib;
                _p_VlrTotalNota.Value = _danfeDataSet.total[0].vNF;
            }
        }

        /// <summary>
        /// Writes the recipient from the first dest row, then always writes the emission and
        /// entry/exit dates from NFe.
        /// </summary>
        private void SetDestDroup()
        {
            if (_danfeDataSet.dest.Any())
            {
                _p_NomeDest.Value = _danfeDataSet.dest[0].xNome;
                // The dest CPF field is what fills the p_CnpjDest parameter.
                _p_CnpjDest.Value = _danfeDataSet.dest[0].CPF;
                _p_EnderDest.Value = _danfeDataSet.dest[0].xLgr + ", " + _danfeDataSet.dest[0].nro + " " + _danfeDataSet.dest[0].xCpl;
                _p_BairroDest.Value = _danfeDataSet.dest[0].xBairro;
                _p_CepDest.Value = _danfeDataSet.dest[0].CEP;
                _p_MunicipioDest.Value = _danfeDataSet.dest[0].xMun;
                _p_FoneDest.Value = _danfeDataSet.dest[0].fone;
                _p_UFDest.Value = _danfeDataSet.dest[0].UF;
                _p_IEDest.Value = _danfeDataSet.dest[0].IE;
            }
            // Outside the dest check, so NFe must have a row even when there is no recipient.
            _p_DtEmis.Value = _danfeDataSet.NFe[0].dEmi.FormatToDateTimeString();
            _p_DtEntrSaid.Value = _danfeDataSet.NFe[0].dSaiEnt;
            _p_HoraSaida.Value = _danfeDataSet.NFe[0].hSaiEnt;
        }

        /// <summary>
        /// Writes invoice totals from the first fat row and up to four installments from dup; any
        /// installments beyond the fourth are not shown.
        /// </summary>
        private void SetDupFatGroup()
        {
            if (_danfeDataSet.fat.Any())
            {
                _p_NumFatura.Value = _danfeDataSet.fat[0].nFat;
                _p_VlrFatura.Value = _danfeDataSet.fat[0].vOrig;
                _p_VlrDesconto.Value = _danfeDataSet.fat[0].vDesc;
                _p_VlrLiquido.Value = _danfeDataSet.fat[0].vLiq;
            }

            // With no dup rows, the installment parameters keep their previous values.
            if (!_danfeDataSet.dup.Any()) return;

            // Each slot is filled only when that position exists and is not null, so a null entry
            // leaves its slot unchanged without shifting later installments.
            if (_danfeDataSet.dup.Count > 0 && _danfeDataSet.dup[0] != null)
            {
                _p_NumDupl.Value = _danfeDataSet.dup[0].nDup;
                _p_DtVencDupl.Value = _danfeDataSet.dup[0].dVenc;
                _p_VlrDup.Value = _danfeDataSet.dup[0].vDup;
            }

            if (_danfeDataSet.dup.Count > 1 && _danfeDataSet.dup[1] != null)
            {
                _p_NumDupl2.Value = _danfeDataSet.dup[1].nDup;
                _p_DtVencDupl2.Value = _danfeDataSet.dup[1].dVenc;
                _p_VlrDup2.Value = _danfeDataSet.dup[1].vDup;
            }

            if (_danfeDataSet.dup.Count > 2 && _danfeDataSet.dup[2] != null)
            {
                _p_NumDupl3.Value = _danfeDataSet.dup[2].nDup;
                _p_DtVencDupl3.Value = _danfeDataSet.dup[2].dVenc;
                _p_VlrDup3.Value = _danfeDataSet.dup[2].vDup;
            }

            if (_danfeDataSet.dup.Count > 3 && _danfeDataSet.dup[3] != null)
            {
                _p_NumDupl4.Value = _danfeDataSet.dup[3].nDup;
                _p_DtVencDupl4.Value = _danfeDataSet.dup[3].dVenc;
                _p_VlrDup4.Value = _danfeDataSet.dup[3].vDup;
            }
        }

        /// <summary>
        /// Writes carrier data from the first transp row and volume data from the first vol row
        /// only.
        /// </summary>
        private void SetVolTranspGroup()
        {
            if (_danfeDataSet.transp.Any())
            {
                _p_NomeTransp.Value = _danfeDataSet.transp[0].xNome;
                _p_TipoFrete.Value = _danfeDataSet.transp[0].modFrete;
                _p_PlacaVeic.Value = _danfeDataSet.transp[0].veiPlaca;
                _p_UfVeiculo.Value = _danfeDataSet.transp[0].veiUF;
                _p_CodAntt.Value = _danfeDataSet.transp[0].veiRNTC;
                _p_EnderTransp.Value = _danfeDataSet.transp[0].xEnder;
                _p_MunTransp.Value = _danfeDataSet.transp[0].xMun;
                _p_UFTransp.Value = _danfeDataSet.transp[0].UF;
                _p_IETransp.Value = _danfeDataSet.transp[0].IE;
                _p_CnpjTransp.Value = _danfeDataSet.transp[0].documento;
            }

            // Volume parameters are skipped when there are no vol rows, but carrier data above has
            // already been written.
            if (!_danfeDataSet.vol.Any()) return;

            _p_QtdTransp.Value = _danfeDataSet.vol[0].qVol;
            _p_EspecieTransp.Value = _danfeDataSet.vol[0].esp;
            _p_MarcaVeic.Value = _danfeDataSet.vol[0].marca;
            _p_PesoBruto.Value = _danfeDataSet.vol[0].pesoB;
            _p_PesoLiq.Value = _danfeDataSet.vol[0].pesoL;
            _p_NumVeic.Value = _danfeDataSet.vol[0].nVol;
        }

        /// <summary>
        /// Builds the product table by hand: template row 0 once as the header, then template row 1
        /// once per product.
        /// </summary>
        private void Table1_ManualBuild(object sender, EventArgs e)
        {
            // In FastReport's manual build, each PrintRow must be followed by PrintColumns to emit
            // that row.
            Table1.PrintRow(0);
            Table1.PrintColumns();
            // With no products, only the header row is emitted.
            for (int i = 0; i < _danfeDataSet.prod.Count; i++)
            {
                _p_CodProd.Value = _danfeDataSet.prod[i].cProd;
                _p_DescProd.Value = _danfeDataSet.prod[i].xProd;
                _p_NcmProd.Value = _danfeDataSet.prod[i].NCM;
                _p_CstProd.Value = _danfeDataSet.prod[i].CST;
                _p_CfopProd.Value = _danfeDataSet.prod[i].CFOP;
                _p_UnProd.Value = _danfeDataSet.prod[i].uTrib;
                _p_QtdProd.Value = _danfeDataSet.prod[i].qTrib;
                _p_VlrUnitProd.Value = _danfeDataSet.prod[i].vUnit;
                _p_VlrTotProd.Value = _danfeDataSet.prod[i].vTotal;
                _p_CalcIcmsProd.Value = _danfeDataSet.prod[i].vBC;
                _p_VlrIcmsProd.Value = _danfeDataSet.prod[i].vICMS;
                _p_VlrIpiProd.Value = _danfeDataSet.prod[i].vIPI;
                _p_AliqIcmsProd.Value = _danfeDataSet.prod[i].pICMS;
                _p_AliqIpiProd.Value = _danfeDataSet.prod[i].pIPI;

                // Row 1 is emitted after its parameters are set for product i, so each printed row
                // shows that product's values.
                Table1.PrintRow(1);
                Table1.PrintColumns();
            }
        }
    }
}
