/*
 * Turns fiscal document XML into one DanfeDataSet that a printing layer can bind to. It covers
 * NF-e documents in a version-3 and a version-4 layout, and CF-e sale and cancellation documents.
 * Each public entry point first passes the text through the shared utility's VerficarXml, which
 * also sets a flag (eh006) that selects the CF-e path. A reader method then rewrites the signature
 * reference and loads the text into a typed source dataset, and a mapper copies, formats and
 * totals that dataset into a new DanfeDataSet. Every mapper adds its NFe header row first and
 * hangs all other rows off result.NFe[0], and each sets the calling thread's culture before it
 * parses any number.
 */
using DanfeGenerator.Exceptions;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace DanfeGenerator
{
    /// <summary>
    /// Exposed to COM. COM clients create the object through the public parameterless constructor
    /// below, so that constructor must stay public and take no arguments.
    /// </summary>
    [ComVisible(true)]
    public class DanfeGenerator
    {
        /// <summary>
        /// Shared helper built once per instance from the NF-e namespace. The mappers use it to
        /// mask access keys (GetChaveMasked) and to format numbers (FormataChave), the entry points
        /// use it to check incoming XML (VerficarXml), and GenerateDanfeText hands the same
        /// instance to the text generator.
        /// </summary>
        private readonly UtilDanfeGenerator _util;
        /// <summary>
        /// Namespace of NF-e elements. The version-3 and version-4 readers need it to find NFe and
        /// infNFe. The CF-e readers look up CFe, CFeCanc and infCFe without any namespace.
        /// </summary>
        private static readonly XNamespace ns = "http://www.portalfiscal.inf.br/nfe";

        /// <summary>
        /// Builds the utility with the static namespace, so every helper call in this instance
        /// resolves NF-e elements the same way.
        /// </summary>
        public DanfeGenerator()
        {
            _util = new UtilDanfeGenerator(ns);
        }

        #region [ Métodos privados ]

        /// <summary>
        /// Loads a CF-e sale into a typed CfeDataSet. The root element must have a CFe child that
        /// holds infCFe with an Id attribute; otherwise one of the chained Element or Attribute
        /// calls returns null and the next access throws a NullReferenceException, which the public
        /// caller wraps. The Id is read with a separate XDocument parse, and only the raw string,
        /// after the rewrite below, reaches ReadXml.
        /// </summary>
        private static CfeDataSet GetSourceDataSetVersao006(string xmlCompartilhamento)
        {
            var result = new CfeDataSet();

            string identificadorCFe = XDocument.Parse(xmlCompartilhamento).Root.Element("CFe").Element("infCFe").Attribute("Id").Value;
            // A plain string replacement over the whole text. Every occurrence of the text URI="#
            // followed by the Id is turned into the fixed transform URI, and the closing quote
            // after the Id is kept. Any reference whose value starts with that Id is rewritten as
            // well, because the match is on the prefix only.
            xmlCompartilhamento = xmlCompartilhamento.Replace("URI=\"#" + identificadorCFe, "URI=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature");

            // Turned off before ReadXml so that rows breaking the typed dataset's unique or
            // relation constraints still load instead of raising a ConstraintException. The
            // mappers then read tables by position and never depend on those constraints.
            result.EnforceConstraints = false;

            // The edited text is re-encoded as UTF-8 bytes so ReadXml can read it from a stream.
            // The using block disposes the stream as soon as the rows are loaded; the dataset
            // keeps no reference to it.
            using (var compartilhamentoReader = new MemoryStream(Encoding.UTF8.GetBytes(xmlCompartilhamento)))
            {
                result.ReadXml(compartilhamentoReader);
            }

            return result;
        }

        /// <summary>
        /// Same steps as the sale reader, for a cancellation document. Here the root must contain
        /// CFeCanc, which holds infCFe with the Id whose signature reference is rewritten before
        /// the text is loaded into a CfeCancDataSet.
        /// </summary>
        private static CfeCancDataSet GetSourceDataSetVersao006Canc(string xmlCompartilhamento)
        {
            var result = new CfeCancDataSet();

            // The infCFe element is kept in a variable only to read its Id. Like the sale reader,
            // this looks up elements without a namespace.
            var elementCFe = XDocument.Parse(xmlCompartilhamento).Root.Element("CFeCanc").Element("infCFe");

            string identificadorCFe = elementCFe.Attribute("Id").Value;
            xmlCompartilhamento = xmlCompartilhamento.Replace("URI=\"#" + identificadorCFe, "URI=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature");

            result.EnforceConstraints = false;

            using (var compartilhamentoReader = new MemoryStream(Encoding.UTF8.GetBytes(xmlCompartilhamento)))
            {
                result.ReadXml(compartilhamentoReader);
            }
            return result;
        }

        /// <summary>
        /// Loads an NF-e into the version-3 typed dataset. Unlike the CF-e readers, the lookups use
        /// ns, so the root must contain an NFe child in that namespace, which in turn holds infNFe
        /// with an Id. If the root is itself the NFe element, Root.Element returns null and the
        /// access throws.
        /// </summary>
        private static NfeDataSet GetSourceDataSetVersao3(string xmlCompartilhamento)
        {
            var result = new NfeDataSet();

            string identificadorNFe = XDocument.Parse(xmlCompartilhamento).Root.Element(ns + "NFe").Element(ns + "infNFe").Attribute("Id").Value;
            xmlCompartilhamento = xmlCompartilhamento.Replace("URI=\"#" + identificadorNFe, "URI=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature");

            result.EnforceConstraints = false;

            using (var compartilhamentoReader = new MemoryStream(Encoding.UTF8.GetBytes(xmlCompartilhamento)))
            {
                result.ReadXml(compartilhamentoReader);
            }

            return result;
        }

        /// <summary>
        /// Identical steps to the version-3 reader, but the rows land in NfeDataSet4. That
        /// dataset's tables (for example detPag and the vTroco column on pag) are what
        /// GetDanfeDataSetVersao4 reads later, so the two must be used together.
        /// </summary>
        private static NfeDataSet4 GetSourceDataSetVersao4(string xmlCompartilhamento)
        {
            var result = new NfeDataSet4();

            string identificadorNFe = XDocument.Parse(xmlCompartilhamento).Root.Element(ns + "NFe").Element(ns + "infNFe").Attribute("Id").Value;
            xmlCompartilhamento = xmlCompartilhamento.Replace("URI=\"#" + identificadorNFe, "URI=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature");

            // Set before ReadXml for the same reason as in the other readers; placing it after the
            // load would have no effect on rows already read.
            result.EnforceConstraints = false;
            using (var compartilhamentoReader = new MemoryStream(Encoding.UTF8.GetBytes(xmlCompartilhamento)))
            {
                result.ReadXml(compartilhamentoReader);
            }

            return result;
        }

        /// <summary>
        /// Maps a loaded CF-e sale into a DanfeDataSet. In order it writes the header row, emitter,
        /// recipient, one prod row per item with its adjustment notes and tax columns, payment
        /// rows, totals, subtotal lines, ISSQN totals and a single infAd row. The first rows of
        /// ide, infCFe, emit, enderEmit, total, ICMSTot and pgto must exist, otherwise indexing [0]
        /// throws. The source payment rows have their codes overwritten with display names.
        /// </summary>
        private DanfeDataSet GetDanfeDataSetVersao006(CfeDataSet ds1, byte[] logoBinary = null)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfoExtensions.GetCultureInfo();

            // Holds the working values that outlive the item loop: the delivery address text, the
            // last item's additional-info text and the item counter.
            var result = new DanfeDataSet();
            string ds1AuxEntregaLocal = string.Empty,
                                        ds1AuxInformacoesAdicionais = string.Empty;
            // Counts mapped items. The total row prints the count with the format "##0", so three
            // items give "3".
            decimal ds1AuxItemNumero;
            ds1AuxItemNumero = 0;

            // Builds the emission date and time from fixed positions. dEmi is read as yyyyMMdd:
            // characters 6-7 become the day, 4-5 the month and 0-3 the year. hEmi is read as
            // HHmmss, so "143005" becomes "14:30:05". A shorter string makes Substring throw.
            string dataHoraEmissao = ds1.ide[0].dEmi.Substring(6, 2) + "/" + ds1.ide[0].dEmi.Substring(4, 2) + "/" + ds1.ide[0].dEmi.Substring(0, 4) + " - " + ds1.ide[0].hEmi.Substring(0, 2) + ":" + ds1.ide[0].hEmi.Substring(2, 2) + ":" + ds1.ide[0].hEmi.Substring(4, 2);
            // Header row. Every later row takes result.NFe[0] as its parent, so this must be the
            // first row added. The access key is the infCFe Id with "CFe" removed, masked by the
            // utility, and the emission text built above goes in the date column.
            result.NFe.AddNFeRow("1", string.Empty, string.Empty, string.Empty, string.Empty, ds1.ide[0].nCFe, string.Empty, "1",
                ds1.ide[0].tpAmb, _util.FormataChave(ds1.ide[0].nserieSAT), "1", ds1.ide[0].cUF, _util.GetChaveMasked(ds1.infCFe[0].Id.Replace("CFe", "")),
                null, dataHoraEmissao, string.Empty, string.Empty);

            //Validando campos nullable
            string xCpl = ds1.enderEmit[0].IsxCplNull() ? string.Empty : ds1.enderEmit[0].xCpl;
            // Columns of a typed row throw when they are read while DBNull, so each optional field
            // is first tested with its Is...Null method and falls back to an empty string.
            string IM = ds1.emit[0].IsIMNull() ? string.Empty : ds1.emit[0].IM;
            string xFant = ds1.emit[0].IsxFantNull() ? string.Empty : ds1.emit[0].xFant;

            //dados emitente 
            string? ds1EndEmitNumero = ds1.enderEmit[0].IsnroNull() ? null : ds1.enderEmit[0].nro;

            // CNPJ and CEP go through the project's "CNPJ" and "CEP" string formats. The logo
            // bytes are stored on the emitter row and stay null when the caller passed no logo.
            result.emit.AddemitRow(result.NFe[0], ds1.emit[0].CNPJ.ToString("CNPJ"), ds1.emit[0].xNome, xFant,
                                        "", ds1.enderEmit[0].xLgr, ds1EndEmitNumero, xCpl, ds1.enderEmit[0].xBairro, ds1.enderEmit[0].xMun, string.Empty,
                                        ds1.enderEmit[0].CEP.ToString("CEP"), string.Empty, string.Empty, ds1.emit[0].IE, string.Empty, IM, logoBinary);

            // The documento column is not among the AddemitRow arguments, so it is filled on the
            // row right after that row is created.
            result.emit[0].documento = ds1.emit[0].CNPJ.ToString("CNPJ");

            //adiciona informações do destinatário
            string ds1DestDocumento = string.Empty,
                                        ds1DestLabel = string.Empty;
            // Both lookups short-circuit on the row count, so when dest has no row they never
            // index it and both documents stay empty.
            string ds1DestDocumentoCPF = ds1.dest.Count == 0 || ds1.dest[0].IsCPFNull() ? string.Empty : ds1.dest[0].CPF;
            string ds1DestDocumentoCNPJ = ds1.dest.Count == 0 || ds1.dest[0].IsCNPJNull() ? string.Empty : ds1.dest[0].CNPJ;

            // CPF is checked before CNPJ. When both are present only the CPF is printed, and when
            // neither is present both the label and the document stay empty.
            if (!string.IsNullOrEmpty(ds1DestDocumentoCPF))
            {
                ds1DestLabel = "CPF ";
                ds1DestDocumento = ds1DestDocumentoCPF.ToString("CPF");
            }
            else if (!string.IsNullOrEmpty(ds1DestDocumentoCNPJ))
            {
                ds1DestLabel = "CNPJ ";
                ds1DestDocumento = ds1DestDocumentoCNPJ.ToString("CNPJ");
            }
            else
            {
                ds1DestLabel = "";
            }

            // The recipient name follows the same rule: empty when there is no dest row or its
            // xNome is null.
            string ds1Xnome = ds1.dest.Count == 0 || ds1.dest[0].IsxNomeNull() ? string.Empty : ds1.dest[0].xNome;

            // Only the document, name and label are known for a CF-e recipient, so every address
            // and contact column is passed as an empty string.
            result.dest.AdddestRow(result.NFe[0], ds1DestDocumento, ds1Xnome, ds1DestLabel, string.Empty, string.Empty,
                                                                    string.Empty, string.Empty, string.Empty, string.Empty,
                                                                    string.Empty, string.Empty, string.Empty);

            // Set when any item carries its own discount or surcharge. Together with the subtotal
            // adjustments it decides whether the "Total Bruto de Itens" line is printed.
            bool blnTemDesconto = false;
            // Running net of item adjustments across all items: each discount is subtracted and
            // each surcharge added. For example, vDesc 1.50 and vOutro 0.30 on one item and vDesc
            // 2.00 on another give -3.20.
            decimal ds1AuxTotalDescontosAcrescimosSobreItem = 0;

            //loop itens
            for (int iCounter = 0; iCounter < ds1.prod.Count; iCounter++)
            {
                if (ds1.det.Count > iCounter && !ds1.det[iCounter].IsinfAdProdNull())
                {
                    ds1AuxInformacoesAdicionais = ds1.det[iCounter].infAdProd;
                }

                // The per-item tax amount defaults to "0" when the item has no imposto row or its
                // vItem12741 is null.
                string ds1Vtotrib = "0";

                if (ds1.imposto.Count > iCounter)
                {
                    var impostoRow = ds1.imposto[iCounter];
                    ds1Vtotrib = impostoRow.IsvItem12741Null() ? "0" : impostoRow.vItem12741;
                }

                var prodRow = ds1.prod[iCounter];

                #region [ Formatação do campo Informações Adicionais ]

                // The XML decimals use a dot. Swapping it for a comma before Convert.ToDecimal
                // makes these conversions depend on the culture set at the top reading a comma as
                // the decimal separator.
                if (!prodRow.IsvDescNull())
                {
                    ds1AuxTotalDescontosAcrescimosSobreItem = (ds1AuxTotalDescontosAcrescimosSobreItem - Convert.ToDecimal(prodRow.vDesc.Replace(".", ",")));
                }
                if (!prodRow.IsvOutroNull())
                {
                    ds1AuxTotalDescontosAcrescimosSobreItem = (ds1AuxTotalDescontosAcrescimosSobreItem + Convert.ToDecimal(prodRow.vOutro.Replace(".", ",")));
                }

                // Each of the four adjustment values becomes an empty string when absent. The
                // checks below compare against "" to decide which note lines to write.
                string ds1Vdesc = prodRow.IsvDescNull() ? string.Empty : prodRow.vDesc,
                                            ds1Voutro = prodRow.IsvOutroNull() ? string.Empty : prodRow.vOutro,
                                            ds1VratDesc = prodRow.IsvRatDescNull() ? string.Empty : prodRow.vRatDesc,
                                            ds1VrattAcr = prodRow.IsvRatAcrNull() ? string.Empty : prodRow.vRatAcr;

                // The two builders are kept line for line: each block that adds an entry first
                // appends a newline to both builders if the title already has text. Line n of the
                // title therefore always pairs with line n of the text, for example "desconto
                // sobre item" with "- " and the formatted vDesc.
                StringBuilder InformacoesadicionaisTitulo = new StringBuilder();
                StringBuilder Informacoesadicionaistexto = new StringBuilder();

                // Any vDesc that is present adds its line and sets the flag, even when it is zero.
                // The apportioned subtotal values below need a value above zero before they print.
                if (ds1Vdesc != "")
                {
                    InformacoesadicionaisTitulo.Append("desconto sobre item");
                    Informacoesadicionaistexto.Append("- " + ds1Vdesc.Replace(".", ",").ToString("Dec"));
                    blnTemDesconto = true;
                }
                if (ds1Voutro != "")
                {
                    if (InformacoesadicionaisTitulo.ToString() != "")
                    {
                        InformacoesadicionaisTitulo.Append(Environment.NewLine);
                        Informacoesadicionaistexto.Append(Environment.NewLine);
                    }
                    InformacoesadicionaisTitulo.Append("acréscimo sobre item");
                    Informacoesadicionaistexto.Append("+ " + ds1Voutro.Replace(".", ",").ToString("Dec"));
                    blnTemDesconto = true;
                }
                if (ds1VratDesc != "")
                {
                    // When TryParse fails, the out value stays 0 and the line is skipped. The same
                    // happens for an apportioned discount of exactly zero.
                    decimal.TryParse(ds1VratDesc.Replace(".", ",").ToString("Dec"), out decimal ds1Aux01);
                    if (ds1Aux01 > 0)
                    {
                        if (InformacoesadicionaisTitulo.ToString() != "")
                        {
                            InformacoesadicionaisTitulo.Append(Environment.NewLine);
                            Informacoesadicionaistexto.Append(Environment.NewLine);
                        }
                        InformacoesadicionaisTitulo.Append("rateio de desconto sobre subtotal");
                        Informacoesadicionaistexto.Append("- " + ds1VratDesc.Replace(".", ",").ToString("Dec"));
                    }
                }
                if (ds1VrattAcr != "")
                {
                    decimal.TryParse(ds1VrattAcr.Replace(".", ",").ToString("Dec"), out decimal ds1Aux02);
                    if (ds1Aux02 > 0)
                    {
                        if (InformacoesadicionaisTitulo.ToString() != "")
                        {
                            InformacoesadicionaisTitulo.Append(Environment.NewLine);
                            Informacoesadicionaistexto.Append(Environment.NewLine);
                        }
                        InformacoesadicionaisTitulo.Append("rateio de acréscimo sobre subtotal");
                        Informacoesadicionaistexto.Append("+ " + ds1VrattAcr.Replace(".", ",").ToString("Dec"));
                    }
                }
                // When the document has any ISSQN rows, ISSQN[iCounter] is read by position, so
                // there must be one per item in prod order. A null deduction is passed as null to
                // Convert.ToDecimal, which returns 0, so that line is skipped. The
                // base-of-calculation line is always added in this branch.
                if (ds1.ISSQN.Count > 0)
                {
                    var ds1AuxISSDeducaoSubBCISSQN = ds1.ISSQN[iCounter].IsvDeducISSQNNull() ? null : ds1.ISSQN[iCounter].vDeducISSQN.Replace(".", ",").ToString("Dec");

                    if (Convert.ToDecimal(ds1AuxISSDeducaoSubBCISSQN) > 0)
                    {
                        if (InformacoesadicionaisTitulo.ToString() != "")
                        {
                            InformacoesadicionaisTitulo.Append(Environment.NewLine);
                            Informacoesadicionaistexto.Append(Environment.NewLine);
                        }
                        InformacoesadicionaisTitulo.Append("dedução para ISSQN");
                        Informacoesadicionaistexto.Append("- " + ds1AuxISSDeducaoSubBCISSQN);
                    }

                    // The variable is reused to hold the ISSQN base, and vBC is read without a
                    // null test.
                    ds1AuxISSDeducaoSubBCISSQN = ds1.ISSQN[iCounter].vBC.Replace(".", ",").ToString("Dec");
                    if (InformacoesadicionaisTitulo.ToString() != "")
                    {
                        InformacoesadicionaisTitulo.Append(Environment.NewLine);
                        Informacoesadicionaistexto.Append(Environment.NewLine);
                    }
                    InformacoesadicionaisTitulo.Append("base de cálculo ISSQN");
                    Informacoesadicionaistexto.Append(ds1AuxISSDeducaoSubBCISSQN);
                }

                // Chooses three decimals only when the third digit after the dot is not zero.
                // "12.3450" splits into "12" and "3450", and '5' selects "Dec3"; "12.3400" keeps
                // "Dec". The value must contain a dot, otherwise index [1] throws.
                var blnVerificaExistenciaValorUnitarioTresdecimais = false;
                var arrValorUnitario = prodRow.vUnCom.Split('.');
                if (arrValorUnitario[1].Length > 2 && arrValorUnitario[1][2] != '0')
                {
                    blnVerificaExistenciaValorUnitarioTresdecimais = true;
                }

                #endregion

                // The counter is incremented once per prod row, so at the end it equals
                // ds1.prod.Count.
                ds1AuxItemNumero++;

                // The quantity goes through double and back to a culture string, so a value such
                // as "2.000" prints as "2". The row number is iCounter + 1 in the format "000", so
                // the seventh item gets "007". The two note builders fill the title and text
                // columns.
                result.prod.AddprodRow(result.NFe[0], prodRow.cProd, prodRow.xProd, prodRow.NCM, prodRow.CFOP, prodRow.uCom,
                                                                Convert.ToDouble(prodRow.qCom.Replace(".", ",")).ToString(),
                                                                prodRow.vUnCom.Replace(".", ",").ToString(blnVerificaExistenciaValorUnitarioTresdecimais ? "Dec3" : "Dec"),
                                                                prodRow.vProd.Replace(".", ",").ToString("Dec"), "", "", "", "", "", "",
                                                                ds1AuxInformacoesAdicionais,
                                                                ds1Vtotrib.Replace(".", ",").ToString("Dec"), (iCounter + 1).ToString("000"),
                                                                InformacoesadicionaisTitulo.ToString(), Informacoesadicionaistexto.ToString(),
                                                                "", "", "", "", "", "");

                #region Impostos Prod
                // Every tax column starts at "0", so an item matched by none of the ICMS groups
                // below still prints zeros instead of an empty column.
                string ds1AuxOrigCSTProd = "0", ds1AuxBCProd = "0", ds1AuxVlICMSProd = "0"
                                           , ds1AuxAliqICMSProd = "0", ds1AuxVlIPIProd = "0", ds1AuxAliqIPIpProd = "0";

                // The groups are tried in order and only the first one holding a row for this item
                // is used. A group row belongs to the item when its ICMS parent's imposto parent
                // has the item's det_Id. The CST column shows origin followed by code, so Orig "0"
                // and CST "00" give "000".
                if (ds1.ICMS00.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS00Row = ds1.ICMS00.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS00Row.Orig + ICMS00Row.CST;
                    ds1AuxVlICMSProd = ICMS00Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS00Row.pICMS;
                }
                else if (ds1.ICMS40.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS40Row = ds1.ICMS40.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS40Row.Orig + ICMS40Row.CST;
                }
                else if (ds1.ICMSSN102.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN102Row = ds1.ICMSSN102.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN102Row.Orig + ICMSSN102Row.CSOSN;
                }
                else if (ds1.ICMSSN900.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN900Row = ds1.ICMSSN900.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN900Row.Orig + ICMSSN900Row.CSOSN;
                    ds1AuxVlICMSProd = ICMSSN900Row.vICMS;
                    ds1AuxAliqICMSProd = ICMSSN900Row.pICMS;
                }

                // result.prod[iCounter] is the row added in this iteration, because exactly one
                // prod row is added per pass in the same order. This write-back depends on that
                // one-to-one order.
                if (ds1AuxOrigCSTProd != null)
                {
                    result.prod[iCounter].CST = ds1AuxOrigCSTProd;
                }

                if (ds1AuxBCProd != null)
                {
                    result.prod[iCounter].vBC = ds1AuxBCProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxVlICMSProd != null)
                {
                    result.prod[iCounter].vICMS = ds1AuxVlICMSProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxAliqICMSProd != null)
                {
                    result.prod[iCounter].pICMS = ds1AuxAliqICMSProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxVlIPIProd != null)
                {
                    result.prod[iCounter].vIPI = ds1AuxVlIPIProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxAliqIPIpProd != null)
                {
                    result.prod[iCounter].pIPI = ds1AuxAliqIPIpProd.Replace(".", ",").ToString("Dec");
                }

                if (ds1Vtotrib != null)
                {
                    // The tax amount read at the top of the loop is formatted again here and
                    // written to the vTotTrib column.
                    result.prod[iCounter].vTotTrib = ds1Vtotrib.Replace(".", ",").ToString("Dec");
                }
                #endregion Impostos Prod
            }

            #region [ Formas de Pagamento ]

            string ds1Auxdetnameformpag;

            // Each code in the MP table is looked up in Consts.MethodsOfPayment, and the source
            // row's cMP is overwritten with the looked-up name before the pag row is copied. A
            // code missing from the dictionary leaves the out value at its default.
            foreach (var mp in ds1.MP)
            {
                ds1Auxdetnameformpag = string.Empty;

                Consts.MethodsOfPayment.TryGetValue(mp.cMP, out ds1Auxdetnameformpag);

                mp.cMP = ds1Auxdetnameformpag;

                result.pag.AddpagRow(result.NFe[0], mp.cMP, mp.vMP.Replace(".", ",").ToString("Dec"));
            }

            #endregion

            #region [ Totais ]

            // The total tax amount falls back to "0" when vCFeLei12741 is null.
            var ds1TotalICMSTotVCOFINS = ds1.total[0].IsvCFeLei12741Null() ? "0" : ds1.total[0].vCFeLei12741;

            decimal ds1AuxTroco;
            ds1AuxTroco = 0;
            string ds1AuxValoresTroco;

            ds1AuxValoresTroco = "";
            // pgto[0] must exist. Only nonzero change produces the "Troco R$" row, and that row is
            // added after the loop, so it follows every payment row in pag.
            ds1AuxTroco = Convert.ToDecimal(ds1.pgto[0].vTroco);
            if (ds1AuxTroco != 0)
            {
                ds1AuxValoresTroco = ds1.pgto[0].vTroco;
            }

            string ds1VdescSubtot = "";
            string ds1VacresSubtot = "";

            // Subtotal discount and surcharge come from the first DescAcrEntr row. Both stay ""
            // when that table is empty or the column is null, and "" means the matching subtotal
            // line is not printed.
            if (ds1.DescAcrEntr.Count > 0)
            {
                ds1VdescSubtot = ds1.DescAcrEntr[0].IsvDescSubtotNull() ? string.Empty : ds1.DescAcrEntr[0].vDescSubtot;
                ds1VacresSubtot = ds1.DescAcrEntr[0].IsvAcresSubtotNull() ? string.Empty : ds1.DescAcrEntr[0].vAcresSubtot;
            }

            if (ds1AuxValoresTroco != "")
            {
                result.pag.AddpagRow(result.NFe[0], "Troco R$", ds1AuxValoresTroco.Replace(".", ",").ToString("Dec"));
            }

            // The arguments follow AddtotalRow's column order. The vProd total is passed twice,
            // and columns a CF-e lacks are empty strings. PIS and COFINS get only the comma swap,
            // without the "Dec" format, and the subtotal values pass through raw.
            result.total.AddtotalRow(result.NFe[0],
                    ds1.ICMSTot[0].vProd.Replace(".", ",").ToString("Dec"),
                    ds1.ICMSTot[0].vICMS.Replace(".", ",").ToString("Dec"),
                    string.Empty, string.Empty,
                    ds1.ICMSTot[0].vProd.Replace(".", ",").ToString("Dec"),
                    string.Empty, string.Empty,
                    ds1.ICMSTot[0].vDesc.Replace(".", ",").ToString("Dec"),
                    string.Empty, string.Empty,
                    ds1.ICMSTot[0].vPIS.Replace(".", ","), ds1.ICMSTot[0].vCOFINS.Replace(".", ","),
                    ds1.ICMSTot[0].vOutro.Replace(".", ",").ToString("Dec"),
                    ds1.total[0].vCFe.Replace(".", ",").ToString("Dec"),
                    ds1TotalICMSTotVCOFINS.Replace(".", ",").ToString("Dec"),
                    ds1AuxItemNumero.ToString("##0"), ds1VdescSubtot, ds1VacresSubtot);

            //Informações Adicionais - INICIO
            bool blnAuxPossuiValoresSubTotaisSobreItens = (ds1VdescSubtot != "" || ds1VacresSubtot != "");

            // The item loop has summed the items' discounts and surcharges (ICMSTot's vDesc and
            // vOutro are their sums). The sign picks the "+" or "-" line below; zero prints none.

            if (blnTemDesconto || blnAuxPossuiValoresSubTotaisSobreItens)
            {
                // Printed only when there is at least one item adjustment or one subtotal
                // adjustment, so that the gross value comes before the adjustment lines that
                // follow.
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Total Bruto de Itens", ds1.ICMSTot[0].vProd.Replace(".", ",").ToString("Dec"));
            }
            if (ds1AuxTotalDescontosAcrescimosSobreItem > 0)
            {
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Total de descontos/acréscimos sobre item", string.Format("+ {0:#,##0.00}", ds1AuxTotalDescontosAcrescimosSobreItem));
            }
            else if (ds1AuxTotalDescontosAcrescimosSobreItem < 0)
            {
                // The value is negated so that the format string can put its own "- " in front of
                // the amount. A running total of -3.20 becomes 3.20 and prints after the minus in
                // the "#,##0.00" format of the thread culture.
                ds1AuxTotalDescontosAcrescimosSobreItem = ds1AuxTotalDescontosAcrescimosSobreItem * -1;
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Total de descontos/acréscimos sobre item", string.Format("- {0:#,##0.00}", ds1AuxTotalDescontosAcrescimosSobreItem));
            }
            if (ds1VdescSubtot != "")
            {
                // The subtotal values are still in dot notation here, so they get the comma swap
                // right before conversion.
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Desconto sobre subtotal", string.Format("- {0:#,##0.00}", Convert.ToDecimal(ds1VdescSubtot.Replace(".", ","))));
            }

            if (ds1VacresSubtot != "")
            {
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Acréscimo sobre subtotal", string.Format("+ {0:#,##0.00}", Convert.ToDecimal(ds1VacresSubtot.Replace(".", ","))));
            }

            // Only the first ISSQNtot row is mapped, and its values get the comma swap without the
            // "Dec" format.
            if (ds1.ISSQNtot.Count > 0)
            {
                result.ISSQN.AddISSQNRow(result.NFe[0],
                    ds1.ISSQNtot[0].vBC.Replace(".", ","),
                    ds1.ISSQNtot[0].vISS.Replace(".", ","),
                    ds1.ISSQNtot[0].vISS.Replace(".", ","));

            }

            // The delivery address is built as "Endereço: " followed by xLgr, a comma, nro, the
            // complement with a trailing space when present, then xBairro, xMun, a dash and UF. A
            // null xCpl is simply left out.
            if (ds1.entrega.Count > 0)
            {
                string ds1VCpl = "";
                if (ds1.entrega[0].xCpl != null)
                    ds1VCpl = ds1.entrega[0].xCpl + " ";
                ds1AuxEntregaLocal = "Endereço: " + ds1.entrega[0].xLgr + ", " + ds1.entrega[0].nro + " " + ds1VCpl + ds1.entrega[0].xBairro + " " + ds1.entrega[0].xMun + " - " + ds1.entrega[0].UF;
            }

            #endregion

            // The first tax-authority note is stored as its field name and text joined with ";".
            string ds1AuxObsFisco = string.Empty;
            if (ds1.obsFisco.Count > 0)
            {
                ds1AuxObsFisco = ds1.obsFisco[0].xCampo + ";" + ds1.obsFisco[0].xTexto;
            }
            // Exactly one infAd row is added on either branch. The delivery text always goes in
            // the last column, and infCpl is passed only when it is non-empty.
            if (ds1.infAdic.Count > 0)
            {
                string ds1VinfCpl = string.Empty;
                if (!string.IsNullOrEmpty(ds1.infAdic[0].infCpl))
                {
                    ds1VinfCpl = ds1.infAdic[0].infCpl;
                }
                result.infAd.AddinfAdRow(result.NFe[0], ds1AuxObsFisco, ds1VinfCpl, string.Empty, string.Empty,
                                                      string.Empty, ds1AuxEntregaLocal);
            }
            else
            {
                result.infAd.AddinfAdRow(result.NFe[0], string.Empty, string.Empty, string.Empty, string.Empty,
                                                      string.Empty, ds1AuxEntregaLocal);
            }

            return result;
            //Informações Adicionais – FIM
        }

        /// <summary>
        /// Maps a CF-e cancellation. It adds two header rows: the first for the cancellation, with
        /// the chCanc key and the infCFe date and time, and the second for the cancelled sale, with
        /// its own Id and the ide date and time. All child rows hang off the first. No items or
        /// payments are mapped, the total row carries zeros except vCFe, and the item count stays
        /// 0.
        /// </summary>
        private DanfeDataSet GetDanfeDataSetVersao006Canc(CfeCancDataSet ds1, byte[] logoBinary = null)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfoExtensions.GetCultureInfo();

            var result = new DanfeDataSet();
            // Stays empty and fills the last infAd column, the same column the sale mapper uses
            // for the delivery text.
            string infQRCode = string.Empty;
            decimal ds1AuxItemNumero;
            ds1AuxItemNumero = 0;

            string dataHoraEmissao = ds1.ide[0].dEmi.Substring(6, 2) + "/" + ds1.ide[0].dEmi.Substring(4, 2) + "/" + ds1.ide[0].dEmi.Substring(0, 4) + " - " + ds1.ide[0].hEmi.Substring(0, 2) + ":" + ds1.ide[0].hEmi.Substring(2, 2) + ":" + ds1.ide[0].hEmi.Substring(4, 2);
            // The cancellation date and time come from infCFe, not ide, and are cut at the same
            // fixed positions as the emission date and time.
            string dataHoraCanc = ds1.infCFe[0].dEmi.Substring(6, 2) + "/" + ds1.infCFe[0].dEmi.Substring(4, 2) + "/" + ds1.infCFe[0].dEmi.Substring(0, 4) + " - " + ds1.infCFe[0].hEmi.Substring(0, 2) + ":" + ds1.infCFe[0].hEmi.Substring(2, 2) + ":" + ds1.infCFe[0].hEmi.Substring(4, 2);

            // The ninth argument is "2" when signAC equals the fixed text and "1" otherwise, where
            // the sale mapper passes tpAmb. Because this row is added first, result.NFe[0] refers
            // to the cancellation.
            result.NFe.AddNFeRow("1", string.Empty, string.Empty, string.Empty, string.Empty, ds1.ide[0].nCFe, string.Empty, "1",
                ds1.ide[0].signAC == "SGR-SAT SISTEMA DE GESTAO E RETAGUARDA DO SAT" ? "2" : "1", _util.FormataChave(ds1.ide[0].nserieSAT), "1", ds1.ide[0].cUF, _util.GetChaveMasked(ds1.infCFe[0].chCanc.Replace("CFe", "")),
                null, dataHoraCanc, string.Empty, string.Empty);

            // The second header row describes the cancelled sale. It is never referenced as a
            // parent below.
            result.NFe.AddNFeRow("1", string.Empty, string.Empty, string.Empty, string.Empty, ds1.ide[0].nCFe, string.Empty, "1",
                ds1.ide[0].signAC == "SGR-SAT SISTEMA DE GESTAO E RETAGUARDA DO SAT" ? "2" : "1", _util.FormataChave(ds1.ide[0].nserieSAT), "1", ds1.ide[0].cUF, _util.GetChaveMasked(ds1.infCFe[0].Id.Replace("CFe", "")),
                null, dataHoraEmissao, string.Empty, string.Empty);

            //Validando campos nullable
            string xCpl = ds1.enderEmit[0].IsxCplNull() ? string.Empty : ds1.enderEmit[0].xCpl;
            string xFant = ds1.emit[0].xFant;

            //dados emitente 
            string? ds1EndEmitNumero = ds1.enderEmit[0].IsnroNull() ? null : ds1.enderEmit[0].nro;

            // Same emitter mapping as the sale mapper, except that the municipal registration
            // column is always "".
            result.emit.AddemitRow(result.NFe[0], ds1.emit[0].CNPJ.ToString("CNPJ"), ds1.emit[0].xNome, xFant,
                                        "", ds1.enderEmit[0].xLgr, ds1EndEmitNumero, xCpl, ds1.enderEmit[0].xBairro,
                                        ds1.enderEmit[0].xMun, string.Empty, ds1.enderEmit[0].CEP.ToString("CEP"), string.Empty, string.Empty, ds1.emit[0].IE, string.Empty, "", logoBinary);

            result.emit[0].documento = ds1.emit[0].CNPJ.ToString("CNPJ");

            string ds1DestDocumento = string.Empty,
                                        ds1DestDocumentoLabel = string.Empty;

            // The recipient document is read only when a dest row exists. CPF is preferred over
            // CNPJ, and with neither the label and document stay empty.
            if (ds1.dest.Count > 0)
            {
                string ds1DestDocumentoCPF = ds1.dest[0].IsCPFNull() ? string.Empty : ds1.dest[0].CPF;
                string ds1DestDocumentoCNPJ = ds1.dest[0].IsCNPJNull() ? string.Empty : ds1.dest[0].CNPJ;

                if (!string.IsNullOrEmpty(ds1DestDocumentoCPF))
                {
                    ds1DestDocumentoLabel = "CPF ";
                    ds1DestDocumento = ds1DestDocumentoCPF.ToString("CPF");
                }
                else if (!string.IsNullOrEmpty(ds1DestDocumentoCNPJ))
                {
                    ds1DestDocumentoLabel = "CNPJ ";
                    ds1DestDocumento = ds1DestDocumentoCNPJ.ToString("CNPJ"); ;
                }
            }

            // The cancellation never prints a recipient name.
            string ds1Xnome = "";

            result.dest.AdddestRow(result.NFe[0], ds1DestDocumento, ds1Xnome, ds1DestDocumentoLabel, string.Empty, string.Empty,
                                                                    string.Empty, string.Empty, string.Empty, string.Empty,
                                                                    string.Empty, string.Empty, string.Empty);

            // The tax amount for the cancellation is fixed at "0", and so is every other total
            // except vCFe.
            string ds1TotalvCFeLei12741 = "0";

            result.total.AddtotalRow(result.NFe[0],
                    "0",
                    "0",
                    string.Empty, string.Empty,
                    "0",
                    string.Empty, string.Empty,
                    "0",
                    string.Empty, string.Empty,
                    "0", "0",
                    "0",
                    ds1.total[0].vCFe.Replace(".", ",").ToString("Dec"),
                    ds1TotalvCFeLei12741.Replace(".", ",").ToString("Dec"),
                    ds1AuxItemNumero.ToString("##0"), "", "");

            // The first obsFisco text goes in the second infAd column, the one the other mappers
            // fill with infCpl. The first column stays empty.
            if (ds1.obsFisco.Count > 0)
            {
                string ds1VinfCpl = string.Empty;
                if (!string.IsNullOrEmpty(ds1.obsFisco[0].xTexto))
                {
                    ds1VinfCpl = ds1.obsFisco[0].xTexto;
                }
                result.infAd.AddinfAdRow(result.NFe[0], string.Empty, ds1VinfCpl, string.Empty, string.Empty,
                                                      string.Empty, infQRCode);
            }
            else
            {
                result.infAd.AddinfAdRow(result.NFe[0], string.Empty, string.Empty, string.Empty, string.Empty,
                                                      string.Empty, infQRCode);
            }

            return result;
        }

        /// <summary>
        /// Maps a version-3 NF-e into a DanfeDataSet. It fills the header, emitter, delivery,
        /// pickup and recipient rows, then one prod row per item with its ICMS and IPI columns,
        /// followed by ISSQN, subtotal and payment lines, installments, invoices, totals, transport
        /// and volume, and a single infAd row. ide, infNFe, emit, enderEmit, ICMSTot and transp
        /// must each have a first row. The source dataset's nNF, payment codes and freight mode are
        /// overwritten along the way.
        /// </summary>
        private DanfeDataSet GetDanfeDataSetVersao3(NfeDataSet ds1, byte[] logoBinary = null)
        {
            // Same culture requirement as the CF-e mapper. The DateTimeOffset.Parse calls below
            // also pass this culture explicitly.
            Thread.CurrentThread.CurrentCulture = CultureInfoExtensions.GetCultureInfo();

            var result = new DanfeDataSet();

            var sbInfoComplementares = new StringBuilder();
            string tituloTipoAmbienteNfe = string.Empty;
            var sbEntregaLocal = new StringBuilder();
            string ds1AuxInformacoesAdicionais = string.Empty;
            string ds1EmitTelefone = "";
            string ds1DestTelefone = "";
            int ds1AuxItemNumero = 0;
            // The note number is reformatted by the utility with its dots removed and written back
            // into the source row. This has to happen before the header row, which reads
            // ds1.ide[0].nNF.
            ds1.ide[0].nNF = _util.FormataChave(ds1.ide[0].nNF).Replace(".", "");

            // The protocol status, number and receipt time are empty when infProt has no rows. The
            // parsed times use DateTimeOffset.DateTime, which keeps the clock time as written and
            // drops the offset, so a value ending in 10:15:00-03:00 prints 10:15:00. An empty
            // dhEmi yields the literal text "1900-01-01", and dhSaiEnt is split into the culture's
            // short date and short time.
            result.NFe.AddNFeRow("1", ds1.infProt.Count > 0 ? ds1.infProt[0].cStat : string.Empty
                                    , ds1.infProt.Count > 0 ? ds1.infProt[0].nProt : string.Empty
                                    , ds1.infProt.Count > 0 ? DateTimeOffset.Parse(ds1.infProt[0].dhRecbto, CultureInfoExtensions.GetCultureInfo()).DateTime.ToString("dd/MM/yyyy HH:mm:ss") : string.Empty
                                    , ds1.ide[0].natOp, ds1.ide[0].nNF, ds1.ide[0].serie
                                    , ds1.ide[0].tpNF, ds1.ide[0].tpAmb, string.Empty, ds1.ide[0].tpEmis,
                                    ds1.ide[0].cUF, _util.GetChaveMasked(ds1.infNFe[0].Id.Replace("NFe", ""))
                                    , null
                                    , !string.IsNullOrEmpty(ds1.ide[0].dhEmi) ? DateTimeOffset.Parse(ds1.ide[0].dhEmi, CultureInfoExtensions.GetCultureInfo()).DateTime.ToString("dd/MM/yyyy") + " " + DateTimeOffset.Parse(ds1.ide[0].dhEmi, CultureInfoExtensions.GetCultureInfo()).DateTime.ToString("HH:mm:ss") : "1900-01-01"
                                    , string.IsNullOrEmpty(ds1.ide[0].dhSaiEnt) ? string.Empty : DateTimeOffset.Parse(ds1.ide[0].dhSaiEnt, CultureInfoExtensions.GetCultureInfo()).DateTime.ToShortDateString()
                                    , string.IsNullOrEmpty(ds1.ide[0].dhSaiEnt) ? string.Empty : DateTimeOffset.Parse(ds1.ide[0].dhSaiEnt, CultureInfoExtensions.GetCultureInfo()).DateTime.ToShortTimeString());

            // An empty or null emitter phone stays "". Only a present value goes through the
            // "Fone" format.
            if (ds1.enderEmit[0].fone == "" || ds1.enderEmit[0].fone == null)
            {
                ds1EmitTelefone = "";
            }
            else
            {
                ds1EmitTelefone = ds1.enderEmit[0].fone.ToString("Fone");
            }

            // The IEST registration falls back to "" when null. Unlike the CF-e mappers, UF,
            // country and phone are filled here.
            result.emit.AddemitRow(result.NFe[0], ds1.emit[0].CNPJ.ToString("CNPJ"), ds1.emit[0].xNome,
                                                                    ds1.emit[0].xFant, "", ds1.enderEmit[0].xLgr, ds1.enderEmit[0].nro, ds1.enderEmit[0].xCpl,
                                                                    ds1.enderEmit[0].xBairro, ds1.enderEmit[0].xMun, ds1.enderEmit[0].UF, ds1.enderEmit[0].CEP.ToString("CEP"), ds1.enderEmit[0].xPais,
                                                                    ds1EmitTelefone, ds1.emit[0].IE, ds1.emit[0].IEST ?? "", "", logoBinary);
            result.emit[0].documento = ds1.emit[0].CNPJ.ToString("CNPJ");

            // When formatting the CNPJ gives null, the emitter's CPF is formatted instead.
            if (result.emit[0].documento == null)
            {
                result.emit[0].documento = ds1.emit[0].CPF.ToString("CPF");
            }
            // Every delivery field starts empty, so a delivery row can be added even when the
            // document has none.
            string ds1EntregaCNPJ = string.Empty,
                                        ds1EntregaDocumento = string.Empty,
                                        ds1Entregaxnome = string.Empty,
                                        ds1Entregaxlgr = string.Empty,
                                        ds1Entregaxnro = string.Empty,
                                        ds1Entregaxcpl = string.Empty,
                                        ds1Entregaxbairro = string.Empty,
                                        ds1EntregacMun = string.Empty,
                                        ds1EntregaXMUN = string.Empty,
                                        ds1EntregaUF = string.Empty,
                                        ds1Entregacep = string.Empty,
                                        ds1Entregacpais = string.Empty,
                                        ds1Entregaxpais = string.Empty,
                                        ds1Entregatelefone = string.Empty,
                                        ds1Entregaemail = string.Empty,
                                        ds1EntregaIE = string.Empty;

            // A non-blank CNPJ goes to the CNPJ column; otherwise the CPF goes to the document
            // column. CEP and phone become null when absent, and the other fields are copied as
            // read.
            if (ds1.entrega.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(ds1.entrega[0].CNPJ))
                {
                    ds1EntregaCNPJ = ds1.entrega[0].CNPJ.ToString("CNPJ");
                }
                else
                {
                    ds1EntregaDocumento = ds1.entrega[0].CPF.ToString("CPF");
                }

                ds1Entregaxnome = ds1.entrega[0].xNome;
                ds1Entregaxcpl = ds1.entrega[0].xCpl;
                ds1Entregaxnro = ds1.entrega[0].nro;
                ds1EntregacMun = ds1.entrega[0].cMun;
                ds1EntregaXMUN = ds1.entrega[0].xMun;
                ds1EntregaUF = ds1.entrega[0].UF;
                ds1Entregacep = ds1.entrega[0].IsCEPNull() ? null : ds1.entrega[0].CEP.ToString("CEP");
                ds1Entregacpais = ds1.entrega[0].cPais;
                ds1Entregaxpais = ds1.entrega[0].xPais;
                ds1Entregatelefone = ds1.entrega[0].IsfoneNull() ? null : ds1.entrega[0].fone.ToString("Fone");
                ds1Entregaemail = ds1.entrega[0].email;
                ds1EntregaIE = ds1.entrega[0].IE;
                ds1Entregaxlgr = ds1.entrega[0].xLgr;
                ds1Entregaxbairro = ds1.entrega[0].xBairro;

            }

            // The delivery row is always added, with empty fields when ds1.entrega has no rows.
            result.entrega.AddentregaRow(result.NFe[0], ds1EntregaDocumento, ds1EntregaCNPJ, ds1Entregaxnome,
                                                                    ds1Entregaxcpl, ds1Entregaxnro, ds1EntregacMun, ds1EntregaXMUN,
                                                                    ds1EntregaUF, ds1Entregacep, ds1Entregacpais, ds1Entregaxpais,
                                                                    ds1Entregatelefone, ds1Entregaemail, ds1EntregaIE, ds1Entregaxlgr, ds1Entregaxbairro);

            string ds1RetiradaDocumento = string.Empty,
                                        ds1RetiradaCNPJ = string.Empty,
                                        ds1Retiradaxnome = string.Empty,
                                        ds1Retiradaxcpl = string.Empty,
                                        ds1Retiradaxnro = string.Empty,
                                        ds1RetiradacMun = string.Empty,
                                        ds1RetiradaXMUN = string.Empty,
                                        ds1RetiradaUF = string.Empty,
                                        ds1Retiradacep = string.Empty,
                                        ds1Retiradacpais = string.Empty,
                                        ds1Retiradaxpais = string.Empty,
                                        ds1Retiradatelefone = string.Empty,
                                        ds1Retiradaemail = string.Empty,
                                        ds1RetiradaIE = string.Empty,
                                        ds1Retiradaxlgr = string.Empty,
                                        ds1Retiradaxbairro = string.Empty;

            // Pickup uses the opposite priority to delivery: CPF first, then CNPJ. CEP and phone
            // are formatted without a null test.
            if (ds1.retirada.Count > 0)
            {
                if (!string.IsNullOrEmpty(ds1.retirada[0].CPF))
                {
                    ds1RetiradaDocumento = ds1.retirada[0].CPF.ToString("CPF");
                }
                else if (!string.IsNullOrEmpty(ds1.retirada[0].CNPJ))
                {
                    ds1RetiradaCNPJ = ds1.retirada[0].CNPJ.ToString("CNPJ");
                }

                ds1Retiradaxnome = ds1.retirada[0].xNome;
                ds1Retiradaxcpl = ds1.retirada[0].xCpl;
                ds1Retiradaxnro = ds1.retirada[0].nro;
                ds1RetiradacMun = ds1.retirada[0].cMun;
                ds1RetiradaXMUN = ds1.retirada[0].xMun;
                ds1RetiradaUF = ds1.retirada[0].UF;
                ds1Retiradacep = ds1.retirada[0].CEP.ToString("CEP");
                ds1Retiradacpais = ds1.retirada[0].cPais;
                ds1Retiradaxpais = ds1.retirada[0].xPais;
                ds1Retiradatelefone = ds1.retirada[0].fone.ToString("Fone");
                ds1Retiradaemail = ds1.retirada[0].email;
                ds1RetiradaIE = ds1.retirada[0].IE;
                ds1Retiradaxlgr = ds1.retirada[0].xLgr;
                ds1Retiradaxbairro = ds1.retirada[0].xBairro;
            }

            // Like delivery, one pickup row is always added, empty when there is no retirada row.
            result.retirada.AddretiradaRow(result.NFe[0], ds1RetiradaDocumento, ds1RetiradaCNPJ, ds1Retiradaxnome,
                                                                    ds1Retiradaxcpl, ds1Retiradaxnro, ds1RetiradacMun, ds1RetiradaXMUN,
                                                                    ds1RetiradaUF, ds1Retiradacep, ds1Retiradacpais, ds1Retiradaxpais,
                                                                    ds1Retiradatelefone, ds1Retiradaemail, ds1RetiradaIE, ds1Retiradaxlgr, ds1Retiradaxbairro);

            string ds1DestDocumento = string.Empty,
                                        ds1DestLabel = string.Empty;

            // Records whether a recipient exists, so that each dest read below is guarded by the
            // row count.
            bool contemDestinatario = ds1.dest.Count > 0;

            string ds1DestDocumentoCPF = contemDestinatario ? ds1.dest[0].CPF : string.Empty;
            string ds1DestDocumentoCNPJ = contemDestinatario ? ds1.dest[0].CNPJ : string.Empty;
            string ds1DestDocumentoIdEstrangeiro = contemDestinatario ? ds1.dest[0].idEstrangeiro : string.Empty;

            // The document is taken from CPF, then CNPJ, then the foreign id. With none of them,
            // the label becomes "NÃO IDENTIFICADO" and the document stays empty.
            if (!string.IsNullOrEmpty(ds1DestDocumentoCPF))
            {
                ds1DestLabel = "CPF - ";
                ds1DestDocumento = ds1DestDocumentoCPF.ToString("CPF");
            }
            else if (!string.IsNullOrEmpty(ds1DestDocumentoCNPJ))
            {
                ds1DestLabel = "CNPJ - ";
                ds1DestDocumento = ds1DestDocumentoCNPJ.ToString("CNPJ");
            }
            else if (!string.IsNullOrEmpty(ds1DestDocumentoIdEstrangeiro))
            {
                ds1DestLabel = "ID Estrangeiro - ";
                ds1DestDocumento = ds1DestDocumentoIdEstrangeiro;
            }
            else
            {
                ds1DestLabel = "NÃO IDENTIFICADO";
            }

            string xxNome = string.Empty,
                                    xxXlgr = string.Empty,
                                    xxXnro = string.Empty,
                                    xxXbairro = string.Empty,
                                    xxXmun = string.Empty,
                                    xxUF = string.Empty,
                                    xxCEP = string.Empty,
                                    xxXcpl = string.Empty,
                                    xxIE = string.Empty;

            // Address columns are filled only when enderDest has a row. Otherwise they stay empty,
            // and so does the phone declared at the top.
            if (ds1.enderDest.Count > 0)
            {
                ds1DestTelefone = ds1.enderDest[0].fone.ToString("Fone");
                xxXlgr = ds1.enderDest[0].xLgr;
                xxXnro = ds1.enderDest[0].nro;
                xxXbairro = ds1.enderDest[0].xBairro;
                xxXmun = ds1.enderDest[0].xMun;
                xxUF = ds1.enderDest[0].UF;
                xxCEP = ds1.enderDest[0].CEP.ToString("CEP");
                xxXcpl = ds1.enderDest[0].xCpl;
            }

            if (contemDestinatario)
            {
                xxNome = ds1.dest[0].xNome;
                xxIE = ds1.dest[0].IE;
            }

            // One recipient row is always added. Its phone is the formatted enderDest phone or "".
            result.dest.AdddestRow(result.NFe[0], ds1DestDocumento, xxNome, ds1DestLabel, xxXlgr,
                                                                    xxXnro, xxXcpl, xxXbairro, xxXmun, xxUF, xxCEP, ds1DestTelefone, xxIE);

            // The det and imposto tables are indexed by the item position, as in the CF-e mapper,
            // and imposto supplies vTotTrib directly.
            for (var iCounter = 0; iCounter < ds1.prod.Count; iCounter++)
            {
                if (ds1.det.Count > iCounter)
                {
                    var detRow = ds1.det[iCounter];
                    ds1AuxInformacoesAdicionais = detRow.infAdProd;
                }


                string
                                    ds1Vtotrib = "0";

                if (ds1.imposto.Count > iCounter)
                {
                    var impostoRow = ds1.imposto[iCounter];
                    ds1Vtotrib = impostoRow.vTotTrib;
                }

                var prodRow = ds1.prod[iCounter];

                // The four item adjustments become empty strings when absent. They go into the
                // discount, other, insurance and freight columns of the prod row.
                string ds1Prodvdesc = prodRow.IsvDescNull() ? string.Empty : prodRow.vDesc,
                            ds1Prodvoutro = prodRow.IsvOutroNull() ? string.Empty : prodRow.vOutro,
                            ds1Prodvfrete = prodRow.IsvFreteNull() ? string.Empty : prodRow.vFrete,
                            ds1Prodvseg = prodRow.IsvSegNull() ? string.Empty : prodRow.vSeg;

                ds1AuxItemNumero++;

                // This mapper prints the taxable-unit columns (uTrib, qTrib, vUnTrib) instead of
                // the commercial ones the CF-e mapper uses. The same third-decimal test applies,
                // and vUnTrib must contain a dot.
                bool blnVerificaExistenciaValorUnitarioTresdecimais = false;
                var arrValorUnitario = prodRow.vUnTrib.Split('.');
                if (arrValorUnitario[1].Length > 2 && arrValorUnitario[1][2] != '0')
                {
                    blnVerificaExistenciaValorUnitarioTresdecimais = true;
                }
                // vTotTrib uses the null-conditional operator, so a null stays null here and in
                // the later write-back check.
                result.prod.AddprodRow(result.NFe[0], prodRow.cProd, prodRow.xProd, prodRow.NCM, prodRow.CFOP, prodRow.uTrib,
                                                                Convert.ToDouble(prodRow.qTrib.Replace(".", ",")).ToString(),
                                                                prodRow.vUnTrib.Replace(".", ",").ToString(blnVerificaExistenciaValorUnitarioTresdecimais ? "Dec3" : "Dec"),
                                                                prodRow.vProd.Replace(".", ",").ToString("Dec"), "", "", "", "", "", "",
                                                                ds1AuxInformacoesAdicionais,
                                                                ds1Vtotrib?.Replace(".", ",").ToString("Dec"), (iCounter + 1).ToString("000"), "", "",
                                                                ds1Prodvdesc.Replace(".", ",").ToString("Dec"), ds1Prodvoutro.Replace(".", ",").ToString("Dec"), ds1Prodvseg.Replace(".", ",").ToString("Dec"), ds1Prodvfrete.Replace(".", ",").ToString("Dec"),
                                                                "", "");

                #region Impostos Prod
                // Same "0" defaults as in the CF-e mapper. The ICMS and IPI checks below replace
                // only the values that their group provides.
                string ds1AuxOrigCSTProd = "0", ds1AuxBCProd = "0", ds1AuxVlICMSProd = "0"
                                          , ds1AuxAliqICMSProd = "0", ds1AuxVlIPIProd = "0", ds1AuxAliqIPIpProd = "0";

                // Each ICMS group table is searched for a row whose ICMS → imposto parent has this
                // item's det_Id. CST is shown as orig followed by CST, or by CSOSN for the SN
                // groups. Groups such as ICMS02, ICMS30 or ICMS60 set only the CST and keep the
                // "0" values.
                if (ds1.ICMS00.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS00Row = ds1.ICMS00.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS00Row.orig + ICMS00Row.CST;
                    ds1AuxBCProd = ICMS00Row.vBC;
                    ds1AuxVlICMSProd = ICMS00Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS00Row.pICMS;
                }
                if (ds1.ICMS02.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS02Row = ds1.ICMS02.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS02Row.orig + ICMS02Row.CST;
                }
                else if (ds1.ICMS10.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS10Row = ds1.ICMS10.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS10Row.orig + ICMS10Row.CST;
                    ds1AuxBCProd = ICMS10Row.vBC;
                    ds1AuxVlICMSProd = ICMS10Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS10Row.pICMS;
                }
                else if (ds1.ICMS15.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS15Row = ds1.ICMS15.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS15Row.orig + ICMS15Row.CST;
                }
                else if (ds1.ICMS20.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS20Row = ds1.ICMS20.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS20Row.orig + ICMS20Row.CST;
                    ds1AuxBCProd = ICMS20Row.vBC;
                    ds1AuxVlICMSProd = ICMS20Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS20Row.pICMS;
                }
                else if (ds1.ICMS30.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS30Row = ds1.ICMS30.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS30Row.orig + ICMS30Row.CST;
                }
                else if (ds1.ICMS40.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS40Row = ds1.ICMS40.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS40Row.orig + ICMS40Row.CST;
                    // These values are written with a comma already, so the later dot-to-comma
                    // swap leaves them as they are.
                    ds1AuxBCProd = "0,00";
                    ds1AuxAliqICMSProd = "0,00";
                }
                else if (ds1.ICMS51.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS51Row = ds1.ICMS51.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS51Row.orig + ICMS51Row.CST;
                    // In ICMS51 the value columns are optional. Each replaces its "0" default only
                    // when it is neither null nor empty.
                    if (!ICMS51Row.IsvBCNull() && ICMS51Row.vBC != string.Empty)
                        ds1AuxBCProd = ICMS51Row.vBC;
                    if (!ICMS51Row.IsvICMSNull() && ICMS51Row.vICMS != string.Empty)
                        ds1AuxVlICMSProd = ICMS51Row.vICMS;
                    if (!ICMS51Row.IspICMSNull() && ICMS51Row.pICMS != string.Empty)
                        ds1AuxAliqICMSProd = ICMS51Row.pICMS;
                }
                else if (ds1.ICMS53.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS53Row = ds1.ICMS53.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS53Row.orig + ICMS53Row.CST;
                }
                else if (ds1.ICMS60.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS60Row = ds1.ICMS60.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS60Row.orig + ICMS60Row.CST;
                }
                else if (ds1.ICMS61.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS61Row = ds1.ICMS61.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS61Row.orig + ICMS61Row.CST;
                }
                else if (ds1.ICMSST.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSTRow = ds1.ICMSST.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSTRow.orig + ICMSSTRow.CST;
                }
                else if (ds1.ICMS70.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS70Row = ds1.ICMS70.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS70Row.orig + ICMS70Row.CST;
                    ds1AuxBCProd = ICMS70Row.vBC;
                    ds1AuxVlICMSProd = ICMS70Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS70Row.pICMS;
                }
                else if (ds1.ICMS90.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS90Row = ds1.ICMS90.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS90Row.orig + ICMS90Row.CST;
                    ds1AuxBCProd = ICMS90Row.vBC;
                    ds1AuxVlICMSProd = ICMS90Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS90Row.pICMS;
                }
                else if (ds1.ICMSSN101.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN101Row = ds1.ICMSSN101.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN101Row.orig + ICMSSN101Row.CSOSN;
                }
                else if (ds1.ICMSSN102.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN102Row = ds1.ICMSSN102.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN102Row.orig + ICMSSN102Row.CSOSN;
                }
                else if (ds1.ICMSSN201.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN201Row = ds1.ICMSSN201.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN201Row.orig + ICMSSN201Row.CSOSN;
                }
                else if (ds1.ICMSSN202.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN202Row = ds1.ICMSSN202.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN202Row.orig + ICMSSN202Row.CSOSN;
                }
                else if (ds1.ICMSSN500.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN500Row = ds1.ICMSSN500.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN500Row.orig + ICMSSN500Row.CSOSN;
                }
                else if (ds1.ICMSSN900.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN900Row = ds1.ICMSSN900.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN900Row.orig + ICMSSN900Row.CSOSN;
                    ds1AuxBCProd = ICMSSN900Row.vBC;
                    ds1AuxVlICMSProd = ICMSSN900Row.vICMS;
                    ds1AuxAliqICMSProd = ICMSSN900Row.pICMS;
                }
                else if (ds1.ICMSPart.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSPartRow = ds1.ICMSPart.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSPartRow.orig + ICMSPartRow.CST;
                    ds1AuxBCProd = ICMSPartRow.vBC;
                    ds1AuxVlICMSProd = ICMSPartRow.vICMS;
                    ds1AuxAliqICMSProd = ICMSPartRow.pICMS;
                }

                // vIPI and pIPI come from the item's IPITrib row, if any. vTotTrib is then re-read
                // through that row's IPI → imposto parent.
                if (ds1.IPITrib.Any(p => p.IPIRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var IPITribRow = ds1.IPITrib.FirstOrDefault(p => p.IPIRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxVlIPIProd = IPITribRow.vIPI;
                    ds1AuxAliqIPIpProd = IPITribRow.pIPI;
                    ds1Vtotrib = ds1.IPITrib.First(p => p.IPIRow.impostoRow.det_Id == prodRow.det_Id).IPIRow.impostoRow.vTotTrib;
                }

                //Caso nao tenha icms na coluna vai para a impressao exibir n/t 
                if (ds1AuxOrigCSTProd != null)
                {
                    result.prod[iCounter].CST = ds1AuxOrigCSTProd;
                }

                if (ds1AuxBCProd != null)
                {
                    result.prod[iCounter].vBC = ds1AuxBCProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxVlICMSProd != null)
                {
                    result.prod[iCounter].vICMS = ds1AuxVlICMSProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxAliqICMSProd != null)
                {
                    result.prod[iCounter].pICMS = ds1AuxAliqICMSProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxVlIPIProd != null)
                {
                    result.prod[iCounter].vIPI = ds1AuxVlIPIProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxAliqIPIpProd != null)
                {
                    result.prod[iCounter].pIPI = ds1AuxAliqIPIpProd.Replace(".", ",").ToString("Dec");
                }
                //Caso nao tenha Vtotrib na coluna vai para a impressao exibir n/t 
                if (ds1Vtotrib != null)
                {
                    result.prod[iCounter].vTotTrib = ds1Vtotrib.Replace(".", ",").ToString("Dec");
                }
                #endregion Impostos Prod
            }

            // Only the first ISSQNtot row is mapped. Its base, service value and ISS go to the
            // ISSQN row with the comma swap applied.
            string ds1ISSQNtotVBC = "";
            string ds1ISSQNtotVISS = "";
            if (ds1.ISSQNtot.Count > 0)
            {
                ds1ISSQNtotVBC = ds1.ISSQNtot[0].vBC.Replace(".", ",");
                ds1ISSQNtotVISS = ds1.ISSQNtot[0].vISS.Replace(".", ",");

                result.ISSQN.AddISSQNRow(result.NFe[0],
                    ds1ISSQNtotVBC,
                    ds1.ISSQNtot[0].vServ.Replace(".", ","),
                    ds1ISSQNtotVISS.Replace(".", ","));
            }
            // The SubTotais lines print in the order they are added: item count, item value,
            // discount, freight, other charges, then the total.
            result.SubTotais.AddSubTotaisRow(result.NFe[0], "Qtde. total de itens", ds1AuxItemNumero.ToString("##0"));

            //somar os valores dos produtos + valores dos serviços para imprimir os valores totais
            double prodvProdmaisservico = 0;

            // Item value is services plus products. For example, vServ "100.00" and vProd "250.50"
            // give 350.5, which is then printed through "Dec".
            if (ds1.ISSQNtot.Count > 0)
                prodvProdmaisservico = Convert.ToDouble(ds1.ISSQNtot[0].vServ.Replace(".", ",").ToString("Dec"));
            prodvProdmaisservico = prodvProdmaisservico + Convert.ToDouble(ds1.ICMSTot[0].vProd.Replace(".", ",").ToString("Dec"));

            result.SubTotais.AddSubTotaisRow(result.NFe[0], "Valor itens R$", prodvProdmaisservico.ToString().Replace(".", ",").ToString("Dec"));

            var ds1desconto = ds1.ICMSTot[0].vDesc;
            // The discount line is added only for a non-null total discount above zero.
            if (ds1desconto != null && Convert.ToDouble(ds1.ICMSTot[0].vDesc) > 0)
            {
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Desconto R$", ds1.ICMSTot[0].vDesc.Replace(".", ",").ToString("Dec"));
            }

            double ds1ICMSTotVOutro = Convert.ToDouble(ds1.ICMSTot[0].vOutro.Replace(".", ","));
            double ds1ICMSTotVFrete = Convert.ToDouble(ds1.ICMSTot[0].vFrete.Replace(".", ","));
            double ds1ICMSTotVSeg = Convert.ToDouble(ds1.ICMSTot[0].vSeg.Replace(".", ","));

            if (ds1ICMSTotVFrete > 0)
            {
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Frete R$", ds1ICMSTotVFrete.ToString().Replace(".", ",").ToString("Dec"));
            }

            // Other charges and insurance are merged into a single line. For example, vOutro 5.00
            // and vSeg 2.50 print as one value of 7.5 through "Dec".
            if (ds1ICMSTotVOutro > 0 || ds1ICMSTotVSeg > 0)
            {
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Valor outros (+) R$", (ds1ICMSTotVOutro + ds1ICMSTotVSeg).ToString().Replace(".", ",").ToString("Dec"));
            }

            double ds1ICMSTotVNF = Convert.ToDouble(ds1.ICMSTot[0].vNF.Replace(".", ","));
            result.SubTotais.AddSubTotaisRow(result.NFe[0], "Valor total R$", ds1ICMSTotVNF.ToString().Replace(".", ",").ToString("Dec"));

            // Header row of the payment block. The payment lines and the change line follow it in
            // SubTotaisAux.
            result.SubTotaisAux.AddSubTotaisAuxRow(result.NFe[0], "FORMA DE PAGAMENTO", "VALOR PAGO R$");

            // Change is worked out as the sum of all payments minus the note total. For example,
            // payments of 50.00 and 20.00 against vNF 65.30 leave 4.70. A zero or negative result
            // prints no change line.
            decimal ds1Troco = 0;

            string ds1Auxdetnameformpag;
            foreach (var pr in ds1.pag)
            {
                ds1Auxdetnameformpag = string.Empty;
                // The payment code is replaced by its name from Consts.MethodsOfPayment. An
                // unknown code becomes "", and the source row is overwritten before both rows read
                // it.
                Consts.MethodsOfPayment.TryGetValue(pr.tPag, out ds1Auxdetnameformpag);
                pr.tPag = ds1Auxdetnameformpag ?? string.Empty;
                result.pag.AddpagRow(result.NFe[0], pr.tPag, pr.vPag.Replace(".", ",").ToString("Dec"));

                result.SubTotaisAux.AddSubTotaisAuxRow(result.NFe[0], pr.tPag, pr.vPag.Replace(".", ",").ToString("Dec"));
                ds1Troco += Convert.ToDecimal(pr.vPag.Replace(".", ","));
            }
            ds1Troco -= Convert.ToDecimal(ds1.ICMSTot[0].vNF.Replace(".", ","));
            if (ds1Troco > 0)
            {
                // The change is formatted with "#0.00", gets the comma swap and is then passed
                // through "Dec".
                result.SubTotaisAux.AddSubTotaisAuxRow(result.NFe[0], "Troco R$", ds1Troco.ToString("#0.00").Replace(".", ",").ToString("Dec"));
            }

            //inserir as parcelas
            foreach (var dup in ds1.dup)
            {
                // The due date is parsed with the culture and printed in its short date format.
                result.dup.AdddupRow(result.NFe[0], dup.nDup, DateTimeOffset.Parse(dup.dVenc, CultureInfoExtensions.GetCultureInfo()).DateTime.ToShortDateString(), dup.vDup.Replace(".", ",").ToString("Dec"));
            }

            //inserir as faturas
            foreach (var fat in ds1.fat)
            {
                result.fat.AddfatRow(result.NFe[0], fat.nFat, fat.vOrig.Replace(".", ",").ToString("Dec"), fat.vDesc.Replace(".", ",").ToString("Dec"), fat.vLiq.Replace(".", ",").ToString("Dec"));
            }

            // Totals follow AddtotalRow's column order. vII, vPIS and vCOFINS get only the comma
            // swap, and vTotTrib stays null when the source value is null.
            result.total.AddtotalRow(result.NFe[0],
                ds1.ICMSTot[0].vBC.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vICMS.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vBCST.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vST.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vProd.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vFrete.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vSeg.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vDesc.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vII.Replace(".", ","), ds1.ICMSTot[0].vIPI.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vPIS.Replace(".", ","), ds1.ICMSTot[0].vCOFINS.Replace(".", ","),
                ds1.ICMSTot[0].vOutro.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vNF.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vTotTrib?.Replace(".", ",").ToString("Dec"),
                ds1AuxItemNumero.ToString("##0"),
                 string.Empty, string.Empty);

            // The freight-mode code is replaced in the source row by its display text. Any code
            // outside 0-4 and 9 becomes "".
            switch (ds1.transp[0].modFrete)
            {
                case "0":
                    ds1.transp[0].modFrete = "0 - Contratação do Frete por conta do Remetente (CIF)";
                    break;
                case "1":
                    ds1.transp[0].modFrete = "1 - Contratação do Frete por conta do Destinatário (FOB)";
                    break;
                case "2":
                    ds1.transp[0].modFrete = "2 - Contratação do Frete por conta de Terceiros;";
                    break;
                case "3":
                    ds1.transp[0].modFrete = "3 - Transporte Próprio por conta do Remetente";
                    break;
                case "4":
                    ds1.transp[0].modFrete = "4 - Transporte Próprio por conta do Destinatário";
                    break;
                case "9":
                    ds1.transp[0].modFrete = "9 - Sem Ocorrência de Transporte.";
                    break;
                default:
                    ds1.transp[0].modFrete = "";
                    break;
            }

            // The transport row is created with empty fields, and its columns are then filled from
            // the carrier and vehicle rows when they exist.
            result.transp.AddtranspRow(result.NFe[0], ds1.transp[0].modFrete, "", "", "", "", "", "", "", "", "");

            if (ds1.transporta.Count > 0)
            {
                result.transp[0].xNome = ds1.transporta[0].xNome;
                result.transp[0].xEnder = ds1.transporta[0].xEnder;
                result.transp[0].xMun = ds1.transporta[0].xMun;
                result.transp[0].UF = ds1.transporta[0].UF;
                result.transp[0].IE = ds1.transporta[0].IE;
                // When formatting the CNPJ gives null, the carrier's CPF is used, the same way as
                // for the emitter.
                result.transp[0].documento = ds1.transporta[0].CNPJ.ToString("CNPJ");

                if (result.transp[0].documento == null)
                {
                    result.transp[0].documento = ds1.transporta[0].CPF.ToString("CPF");
                }
            }

            if (ds1.veicTransp.Count > 0)
            {
                result.transp[0].veiPlaca = ds1.veicTransp[0].placa;
                result.transp[0].veiUF = ds1.veicTransp[0].UF;
                result.transp[0].veiRNTC = ds1.veicTransp[0].RNTC;
            }

            // Exactly one volume row is added under the transport row, with null fields when the
            // document lists no volume.
            if (ds1.vol.Count > 0)
            {
                result.vol.AddvolRow(result.transp[0], ds1.vol[0].qVol, ds1.vol[0].esp, ds1.vol[0].marca, ds1.vol[0].nVol, ds1.vol[0].pesoL, ds1.vol[0].pesoB);
            }
            else
            {
                result.vol.AddvolRow(result.transp[0], null, null, null, null, null, null);
            }

            //Informações Adicionais - INICIO
            //Informações da NFE
            #region Dados NFE

            if (xxNome == "NF-E EMITIDA EM AMBIENTE DE HOMOLOGACAO - SEM VALOR FISCAL")
            {
                // The prefix is added only when the recipient name equals the fixed homologation
                // text exactly.
                sbInfoComplementares.Append("(SEM VALOR FISCAL) ");
            }

            //Tipo de Emissão
            var strTpemisNFE = _util.GetChaveMasked(ds1.infNFe[0].Id.Replace("NFe", ""));
            // The masked key has its spaces removed, and character 34 is taken as the
            // emission-type digit of the 44-digit access key. The masked key must keep at least 35
            // characters once its spaces are removed.
            strTpemisNFE = strTpemisNFE.Replace(" ", "");
            strTpemisNFE = strTpemisNFE.Substring(34, 1);
            // Only emission types 4 and 5 add a contingency sentence to the complementary
            // information.
            switch (strTpemisNFE)
            {
                case "4":
                    sbInfoComplementares.Append("DANFE IMPRESSO EM CONTINGÊNCIA - DPEC REGULARMENTE RECEBIDA PELA RECEITA FEDERAL DO BRASIL. ");
                    break;
                case "5":
                    sbInfoComplementares.Append("DANFE IMPRESSO EM CONTINGÊNCIA - FSDA REGULARMENTE RECEBIDO PELA RECEITA FEDERAL DO BRASIL. ");
                    break;
            }

            //Data emissao
            if (!ds1.ide[0].IsdhContNull())
            {
                // When a contingency date-time is present, it is appended to the title as " - "
                // followed by dd/MM/yyyy HH:mm.
                var dataEmissao = DateTimeOffset.Parse(ds1.ide[0].dhCont, CultureInfoExtensions.GetCultureInfo());
                tituloTipoAmbienteNfe = " - " + dataEmissao.DateTime.ToString("dd/MM/yyyy HH:mm");
            }
            #endregion
            #region Dados Entrega

            //Dados Entrega
            if (ds1.entrega.Count > 0)
            {
                // The delivery text reuses the values gathered earlier, so the CEP and phone
                // formats applied there do not matter here. cMun and xMun both appear.
                sbEntregaLocal.Append(
                    "\n Entrega: " + ds1Entregaxlgr + ", " + ds1Entregaxnro + " " + ds1Entregaxcpl +
                    ds1Entregaxbairro + " " + ds1EntregacMun + " " + ds1EntregaXMUN + " - " + ds1EntregaUF);

                // The CNPJ label is used whenever no CPF was stored. It may therefore be followed
                // by an empty value.
                if (string.IsNullOrWhiteSpace(ds1EntregaDocumento))
                {
                    sbEntregaLocal.Append(" CNPJ: " + ds1EntregaCNPJ);
                }
                else
                {
                    sbEntregaLocal.Append(" CPF: " + ds1EntregaDocumento);
                }
            }

            // The justification column is empty when xJust is null.
            string ds1Justificativa = ds1.ide[0].IsxJustNull() ? string.Empty : ds1.ide[0].xJust;
            if (ds1.infAdic.Count > 0)
            {
                string infAdFisco = string.Empty;
                string ds1Infcpl = string.Empty;
                if (ds1.infAdic[0].infAdFisco != null)
                {
                    infAdFisco = ds1.infAdic[0].infAdFisco;
                }

                if (!string.IsNullOrEmpty(ds1.infAdic[0].infCpl))
                {
                    ds1Infcpl = ds1.infAdic[0].infCpl;
                }
                // Complementary information, justification, title and delivery text are passed on
                // both branches. Only the fisco and infCpl columns depend on infAdic.
                result.infAd.AddinfAdRow(result.NFe[0],
                        infAdFisco,
                        ds1Infcpl,
                        sbInfoComplementares.ToString(), ds1Justificativa, tituloTipoAmbienteNfe, sbEntregaLocal.ToString());
            }
            else
            {
                result.infAd.AddinfAdRow(result.NFe[0], "", "", sbInfoComplementares.ToString(), ds1Justificativa, tituloTipoAmbienteNfe, sbEntregaLocal.ToString());
            }

            #endregion Dados Entrega
            //Informações Adicionais - FIM
            return result;
        }

        /// <summary>
        /// Maps a version-4 NF-e. The steps mirror the version-3 mapper, with these differences: no
        /// delivery or pickup rows are added, the ICMS search is one single first-match chain over
        /// fewer groups, payments come from detPag, and change comes from pag[0].vTroco. The
        /// freight-mode labels are shorter, the carrier UF is null-tested, and the delivery text is
        /// read straight from entrega.
        /// </summary>
        private DanfeDataSet GetDanfeDataSetVersao4(NfeDataSet4 ds1, byte[] logoBinary = null)
        {
            // Same culture requirement as the other mappers. It must run before the first parse.
            Thread.CurrentThread.CurrentCulture = CultureInfoExtensions.GetCultureInfo();

            var result = new DanfeDataSet();
            var sbInfoComplementares = new StringBuilder();
            string tituloTipoAmbienteNfe = string.Empty;
            var sbEntregaLocal = new StringBuilder();
            string ds1AuxInformacoesAdicionais = string.Empty;
            string ds1EmitTelefone = "";
            string ds1DestTelefone = "";
            int ds1AuxItemNumero = 0;
            // The note number is overwritten in the source before the header row reads it, as in
            // the version-3 mapper.
            ds1.ide[0].nNF = _util.FormataChave(ds1.ide[0].nNF).Replace(".", "");

            // The header row matches the version-3 mapper. The emission date and time are
            // formatted in one string.Format call with the same dd/MM/yyyy HH:mm:ss result.
            result.NFe.AddNFeRow("1", ds1.infProt.Count > 0 ? ds1.infProt[0].cStat : string.Empty
                                    , ds1.infProt.Count > 0 ? ds1.infProt[0].nProt : string.Empty
                                    , ds1.infProt.Count > 0 ? DateTimeOffset.Parse(ds1.infProt[0].dhRecbto, CultureInfoExtensions.GetCultureInfo()).DateTime.ToString("dd/MM/yyyy HH:mm:ss") : string.Empty
                                    , ds1.ide[0].natOp, ds1.ide[0].nNF, ds1.ide[0].serie
                                    , ds1.ide[0].tpNF, ds1.ide[0].tpAmb, string.Empty, ds1.ide[0].tpEmis,
                                        ds1.ide[0].cUF, _util.GetChaveMasked(ds1.infNFe[0].Id.Replace("NFe", ""))
                                        , null
                                        , !string.IsNullOrEmpty(ds1.ide[0].dhEmi) ? string.Format("{0:dd/MM/yyyy} {1:HH:mm:ss}", DateTimeOffset.Parse(ds1.ide[0].dhEmi, CultureInfoExtensions.GetCultureInfo()).DateTime, DateTimeOffset.Parse(ds1.ide[0].dhEmi, CultureInfoExtensions.GetCultureInfo()).DateTime) : "1900-01-01"
                                    , string.IsNullOrEmpty(ds1.ide[0].dhSaiEnt) ? string.Empty : DateTimeOffset.Parse(ds1.ide[0].dhSaiEnt, CultureInfoExtensions.GetCultureInfo()).DateTime.ToShortDateString()
                                    , string.IsNullOrEmpty(ds1.ide[0].dhSaiEnt) ? string.Empty : DateTimeOffset.Parse(ds1.ide[0].dhSaiEnt, CultureInfoExtensions.GetCultureInfo()).DateTime.ToShortTimeString());

            if (ds1.enderEmit[0].fone == "" || ds1.enderEmit[0].fone == null)
            {
                ds1EmitTelefone = "";
            }
            else
            {
                ds1EmitTelefone = ds1.enderEmit[0].fone.ToString("Fone");
            }

            result.emit.AddemitRow(result.NFe[0], ds1.emit[0].CNPJ.ToString("CNPJ"), ds1.emit[0].xNome,
                                                                    ds1.emit[0].xFant, "", ds1.enderEmit[0].xLgr, ds1.enderEmit[0].nro, ds1.enderEmit[0].xCpl,
                                                                    ds1.enderEmit[0].xBairro, ds1.enderEmit[0].xMun, ds1.enderEmit[0].UF, ds1.enderEmit[0].CEP.ToString("CEP"), ds1.enderEmit[0].xPais,
                                                                    ds1EmitTelefone, ds1.emit[0].IE, ds1.emit[0].IEST ?? "", "", logoBinary);
            // Falls back to the CPF when the CNPJ format gives null.
            result.emit[0].documento = ds1.emit[0].CNPJ.ToString("CNPJ");

            if (result.emit[0].documento == null)
            {
                result.emit[0].documento = ds1.emit[0].CPF.ToString("CPF");
            }

            string ds1DestDocumento = string.Empty,
                                        ds1DestLabel = string.Empty;

            bool contemDestinatario = ds1.dest.Count > 0;

            string ds1DestDocumentoCPF = contemDestinatario ? ds1.dest[0].CPF : string.Empty;
            string ds1DestDocumentoCNPJ = contemDestinatario ? ds1.dest[0].CNPJ : string.Empty;
            string ds1DestDocumentoIdEstrangeiro = contemDestinatario ? ds1.dest[0].idEstrangeiro : string.Empty;

            // Same document priority as version 3: CPF, CNPJ, foreign id, then the "NÃO
            // IDENTIFICADO" label.
            if (!string.IsNullOrEmpty(ds1DestDocumentoCPF))
            {
                ds1DestLabel = "CPF - ";
                ds1DestDocumento = ds1DestDocumentoCPF.ToString("CPF");
            }
            else if (!string.IsNullOrEmpty(ds1DestDocumentoCNPJ))
            {
                ds1DestLabel = "CNPJ - ";
                ds1DestDocumento = ds1DestDocumentoCNPJ.ToString("CNPJ");
            }
            else if (!string.IsNullOrEmpty(ds1DestDocumentoIdEstrangeiro))
            {
                ds1DestLabel = "ID Estrangeiro - ";
                ds1DestDocumento = ds1DestDocumentoIdEstrangeiro;
            }
            else
                ds1DestLabel = "NÃO IDENTIFICADO";

            string xxNome = string.Empty,
                                    xxXlgr = string.Empty,
                                    xxXnro = string.Empty,
                                    xxXbairro = string.Empty,
                                    xxXmun = string.Empty,
                                    xxUF = string.Empty,
                                    xxCEP = string.Empty,
                                    xxXcpl = string.Empty,
                                    xxIE = string.Empty;

            if (ds1.enderDest.Count > 0)
            {
                ds1DestTelefone = ds1.enderDest[0].fone.ToString("Fone");
                xxXlgr = ds1.enderDest[0].xLgr;
                xxXnro = ds1.enderDest[0].nro;
                xxXbairro = ds1.enderDest[0].xBairro;
                xxXmun = ds1.enderDest[0].xMun;
                xxUF = ds1.enderDest[0].UF;
                xxCEP = ds1.enderDest[0].CEP.ToString("CEP");
                xxXcpl = ds1.enderDest[0].xCpl;
            }

            if (contemDestinatario)
            {
                xxNome = ds1.dest[0].xNome;
                xxIE = ds1.dest[0].IE;
            }

            // One recipient row is always added. The address fields are empty when enderDest has
            // no row.
            result.dest.AdddestRow(result.NFe[0], ds1DestDocumento, xxNome, ds1DestLabel, xxXlgr,
                                                                    xxXnro, xxXcpl, xxXbairro, xxXmun, xxUF, xxCEP, ds1DestTelefone, xxIE);

            // Declared before the loop and reset after it, so these variables carry nothing from
            // the items.
            string ds1ISSQNtotVBC = "";
            string ds1ISSQNtotVISS = "";

            // Items are matched to det and imposto by position, as in the other mappers.
            for (var iCounter = 0; iCounter < ds1.prod.Count; iCounter++)
            {
                if (ds1.det.Count > iCounter)
                {
                    var detRow = ds1.det[iCounter];
                    ds1AuxInformacoesAdicionais = detRow.infAdProd;
                }

                string ds1Vtotrib = "0";

                if (ds1.imposto.Count > iCounter)
                {
                    var impostoRow = ds1.imposto[iCounter];
                    ds1Vtotrib = impostoRow.vTotTrib;
                }

                var prodRow = ds1.prod[iCounter];

                string ds1Prodvdesc = prodRow.IsvDescNull() ? string.Empty : prodRow.vDesc,
                            ds1Prodvoutro = prodRow.IsvOutroNull() ? string.Empty : prodRow.vOutro,
                            ds1Prodvfrete = prodRow.IsvFreteNull() ? string.Empty : prodRow.vFrete,
                            ds1Prodvseg = prodRow.IsvSegNull() ? string.Empty : prodRow.vSeg;

                ds1AuxItemNumero++;

                bool blnVerificaExistenciaValorUnitarioTresdecimais = false;
                // The third-decimal test on vUnTrib selects "Dec3" only when the third decimal
                // digit is not zero. The value must contain a dot.
                var arrValorUnitario = prodRow.vUnTrib.Split('.');
                if (arrValorUnitario[1].Length > 2 && arrValorUnitario[1][2] != '0')
                {
                    blnVerificaExistenciaValorUnitarioTresdecimais = true;
                }
                result.prod.AddprodRow(result.NFe[0], prodRow.cProd, prodRow.xProd, prodRow.NCM, prodRow.CFOP, prodRow.uTrib,
                                                                Convert.ToDouble(prodRow.qTrib.Replace(".", ",")).ToString(),
                                                                prodRow.vUnTrib.Replace(".", ",").ToString(blnVerificaExistenciaValorUnitarioTresdecimais ? "Dec3" : "Dec"),
                                                                prodRow.vProd.Replace(".", ",").ToString("Dec"), "", "", "", "", "", "",
                                                                ds1AuxInformacoesAdicionais,
                                                                ds1Vtotrib?.Replace(".", ",").ToString("Dec"), (iCounter + 1).ToString("000"), "", "",
                                                                ds1Prodvdesc.Replace(".", ",").ToString("Dec"), ds1Prodvoutro.Replace(".", ",").ToString("Dec"), ds1Prodvseg.Replace(".", ",").ToString("Dec"), ds1Prodvfrete.Replace(".", ",").ToString("Dec"),
                                                                "", "");

                #region Impostos Prod
                string ds1AuxOrigCSTProd = "0", ds1AuxBCProd = "0", ds1AuxVlICMSProd = "0"
                                           , ds1AuxAliqICMSProd = "0", ds1AuxVlIPIProd = "0", ds1AuxAliqIPIpProd = "0";

                // A single else-if chain: only the first group holding a row for this det_Id sets
                // the values.
                if (ds1.ICMS00.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS00Row = ds1.ICMS00.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS00Row.orig + ICMS00Row.CST;
                    ds1AuxBCProd = ICMS00Row.vBC;
                    ds1AuxVlICMSProd = ICMS00Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS00Row.pICMS;
                }
                else if (ds1.ICMS10.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS10Row = ds1.ICMS10.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS10Row.orig + ICMS10Row.CST;
                    ds1AuxBCProd = ICMS10Row.vBC;
                    ds1AuxVlICMSProd = ICMS10Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS10Row.pICMS;
                }
                else if (ds1.ICMS20.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS20Row = ds1.ICMS20.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS20Row.orig + ICMS20Row.CST;
                    ds1AuxBCProd = ICMS20Row.vBC;
                    ds1AuxVlICMSProd = ICMS20Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS20Row.pICMS;
                }
                else if (ds1.ICMS30.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS30Row = ds1.ICMS30.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS30Row.orig + ICMS30Row.CST;
                }
                else if (ds1.ICMS40.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS40Row = ds1.ICMS40.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS40Row.orig + ICMS40Row.CST;
                    // ICMS40 writes comma values for base and rate; the ICMS value keeps its "0"
                    // default.
                    ds1AuxBCProd = "0,00";
                    ds1AuxAliqICMSProd = "0,00";
                }
                else if (ds1.ICMS51.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS51Row = ds1.ICMS51.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS51Row.orig + ICMS51Row.CST;
                    // The optional ICMS51 columns replace the defaults only when they are
                    // non-empty.
                    if (!string.IsNullOrEmpty(ICMS51Row.vBC))
                        ds1AuxBCProd = ICMS51Row.vBC;
                    if (!string.IsNullOrEmpty(ICMS51Row.vICMS))
                        ds1AuxVlICMSProd = ICMS51Row.vICMS;
                    if (!string.IsNullOrEmpty(ICMS51Row.pICMS))
                        ds1AuxAliqICMSProd = ICMS51Row.pICMS;
                }
                else if (ds1.ICMS60.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS60Row = ds1.ICMS60.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS60Row.orig + ICMS60Row.CST;
                }
                else if (ds1.ICMS70.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS70Row = ds1.ICMS70.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS70Row.orig + ICMS70Row.CST;
                    ds1AuxBCProd = ICMS70Row.vBC;
                    ds1AuxVlICMSProd = ICMS70Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS70Row.pICMS;
                }
                else if (ds1.ICMS90.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMS90Row = ds1.ICMS90.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMS90Row.orig + ICMS90Row.CST;
                    ds1AuxBCProd = ICMS90Row.vBC;
                    ds1AuxVlICMSProd = ICMS90Row.vICMS;
                    ds1AuxAliqICMSProd = ICMS90Row.pICMS;
                }
                else if (ds1.ICMSSN101.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN101Row = ds1.ICMSSN101.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN101Row.orig + ICMSSN101Row.CSOSN;
                }
                else if (ds1.ICMSSN102.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN102Row = ds1.ICMSSN102.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN102Row.orig + ICMSSN102Row.CSOSN;
                }
                else if (ds1.ICMSSN201.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN201Row = ds1.ICMSSN201.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN201Row.orig + ICMSSN201Row.CSOSN;
                }
                else if (ds1.ICMSSN202.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN202Row = ds1.ICMSSN202.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN202Row.orig + ICMSSN202Row.CSOSN;
                }
                else if (ds1.ICMSSN500.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN500Row = ds1.ICMSSN500.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN500Row.orig + ICMSSN500Row.CSOSN;
                }
                else if (ds1.ICMSSN900.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSSN900Row = ds1.ICMSSN900.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSSN900Row.orig + ICMSSN900Row.CSOSN;
                    ds1AuxBCProd = ICMSSN900Row.vBC;
                    ds1AuxVlICMSProd = ICMSSN900Row.vICMS;
                    ds1AuxAliqICMSProd = ICMSSN900Row.pICMS;
                }
                else if (ds1.ICMSPart.Any(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var ICMSPartRow = ds1.ICMSPart.FirstOrDefault(p => p.ICMSRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxOrigCSTProd = ICMSPartRow.orig + ICMSPartRow.CST;
                    ds1AuxBCProd = ICMSPartRow.vBC;
                    ds1AuxVlICMSProd = ICMSPartRow.vICMS;
                    ds1AuxAliqICMSProd = ICMSPartRow.pICMS;
                }

                // IPI values and the re-read vTotTrib follow the same rule as in version 3.
                if (ds1.IPITrib.Any(p => p.IPIRow.impostoRow.det_Id == prodRow.det_Id))
                {
                    var IPITribRow = ds1.IPITrib.FirstOrDefault(p => p.IPIRow.impostoRow.det_Id == prodRow.det_Id);
                    ds1AuxVlIPIProd = IPITribRow.vIPI;
                    ds1AuxAliqIPIpProd = IPITribRow.pIPI;
                    ds1Vtotrib = ds1.IPITrib.First(p => p.IPIRow.impostoRow.det_Id == prodRow.det_Id).IPIRow.impostoRow.vTotTrib;
                }

                //Caso nao tenha icms na coluna vai para a impressao exibir n/t 
                if (ds1AuxOrigCSTProd != null)
                {
                    result.prod[iCounter].CST = ds1AuxOrigCSTProd;
                }

                if (ds1AuxBCProd != null)
                {
                    result.prod[iCounter].vBC = ds1AuxBCProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxVlICMSProd != null)
                {
                    result.prod[iCounter].vICMS = ds1AuxVlICMSProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxAliqICMSProd != null)
                {
                    result.prod[iCounter].pICMS = ds1AuxAliqICMSProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxVlIPIProd != null)
                {
                    result.prod[iCounter].vIPI = ds1AuxVlIPIProd.Replace(".", ",").ToString("Dec");
                }
                if (ds1AuxAliqIPIpProd != null)
                {
                    result.prod[iCounter].pIPI = ds1AuxAliqIPIpProd.Replace(".", ",").ToString("Dec");
                }
                //Caso nao tenha Vtotrib na coluna vai para a impressao exibir n/t 
                if (ds1Vtotrib != null)
                {
                    result.prod[iCounter].vTotTrib = ds1Vtotrib.Replace(".", ",").ToString("Dec");
                }
                #endregion Impostos Prod
            }

            ds1ISSQNtotVBC = "";
            ds1ISSQNtotVISS = "";
            if (ds1.ISSQNtot.Count > 0)
            {
                ds1ISSQNtotVBC = ds1.ISSQNtot[0].vBC.Replace(".", ",");
                ds1ISSQNtotVISS = ds1.ISSQNtot[0].vISS.Replace(".", ",");


                result.ISSQN.AddISSQNRow(result.NFe[0],
                    ds1ISSQNtotVBC,
                    ds1.ISSQNtot[0].vServ.Replace(".", ","),
                    ds1ISSQNtotVISS.Replace(".", ","));
            }
            // Subtotal lines are built exactly as in the version-3 mapper.
            result.SubTotais.AddSubTotaisRow(result.NFe[0], "Qtde. total de itens", ds1AuxItemNumero.ToString("##0"));

            //somar os valores dos produtos + valores dos serviços para imprimir os valores totais
            double prodvProdmaisservico = 0;

            if (ds1.ISSQNtot.Count > 0)
                prodvProdmaisservico = Convert.ToDouble(ds1.ISSQNtot[0].vServ.Replace(".", ",").ToString("Dec"));
            prodvProdmaisservico = prodvProdmaisservico + Convert.ToDouble(ds1.ICMSTot[0].vProd.Replace(".", ",").ToString("Dec"));

            result.SubTotais.AddSubTotaisRow(result.NFe[0], "Valor itens R$", prodvProdmaisservico.ToString().Replace(".", ",").ToString("Dec"));

            var ds1desconto = ds1.ICMSTot[0].vDesc;
            if (ds1desconto != null && Convert.ToDouble(ds1.ICMSTot[0].vDesc) > 0)
            {
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Desconto R$", ds1.ICMSTot[0].vDesc.Replace(".", ",").ToString("Dec"));
            }

            double ds1ICMSTotVOutro = Convert.ToDouble(ds1.ICMSTot[0].vOutro.Replace(".", ","));
            double ds1ICMSTotVFrete = Convert.ToDouble(ds1.ICMSTot[0].vFrete.Replace(".", ","));
            double ds1ICMSTotVSeg = Convert.ToDouble(ds1.ICMSTot[0].vSeg.Replace(".", ","));

            if (ds1ICMSTotVFrete > 0)
            {
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Frete R$", ds1ICMSTotVFrete.ToString().Replace(".", ",").ToString("Dec"));
            }

            if (ds1ICMSTotVOutro > 0 || ds1ICMSTotVSeg > 0)
            {
                result.SubTotais.AddSubTotaisRow(result.NFe[0], "Valor outros (+) R$", (ds1ICMSTotVOutro + ds1ICMSTotVSeg).ToString().Replace(".", ",").ToString("Dec"));
            }

            double ds1ICMSTotVNF = Convert.ToDouble(ds1.ICMSTot[0].vNF.Replace(".", ","));
            result.SubTotais.AddSubTotaisRow(result.NFe[0], "Valor total R$", ds1ICMSTotVNF.ToString().Replace(".", ",").ToString("Dec"));

            result.SubTotaisAux.AddSubTotaisAuxRow(result.NFe[0], "FORMA DE PAGAMENTO", "VALOR PAGO R$");

            // pag[0] must exist. Change is taken from its vTroco and is 0 when that column is
            // null, instead of being computed from the payments.
            decimal ds1Troco = ds1.pag[0].IsvTrocoNull()
                ? 0
                : Convert.ToDecimal(ds1.pag[0].vTroco.Replace(".", ","));
            string ds1Auxdetnameformpag;
            // Payment lines come from detPag. Each code is replaced by its name, or by "" when
            // unknown, before the rows are copied.
            foreach (var pr in ds1.detPag)
            {
                ds1Auxdetnameformpag = string.Empty;
                Consts.MethodsOfPayment.TryGetValue(pr.tPag, out ds1Auxdetnameformpag);
                pr.tPag = ds1Auxdetnameformpag ?? string.Empty;
                result.pag.AddpagRow(result.NFe[0], pr.tPag, pr.vPag.Replace(".", ",").ToString("Dec"));

                result.SubTotaisAux.AddSubTotaisAuxRow(result.NFe[0], pr.tPag, pr.vPag.Replace(".", ",").ToString("Dec"));
            }
            // The change line is added only when vTroco is above zero, after every payment line.
            if (ds1Troco > 0)
            {
                result.SubTotaisAux.AddSubTotaisAuxRow(result.NFe[0], "Troco R$", ds1Troco.ToString("#0.00").Replace(".", ",").ToString("Dec"));
            }

            //inserir as parcelas
            foreach (var dup in ds1.dup)
            {
                result.dup.AdddupRow(result.NFe[0], dup.nDup, DateTimeOffset.Parse(dup.dVenc, CultureInfoExtensions.GetCultureInfo()).DateTime.ToShortDateString(), dup.vDup.Replace(".", ",").ToString("Dec"));
            }

            //inserir as faturas
            foreach (var fat in ds1.fat)
            {
                result.fat.AddfatRow(result.NFe[0], fat.nFat, fat.vOrig.Replace(".", ",").ToString("Dec"), fat.vDesc.Replace(".", ",").ToString("Dec"), fat.vLiq.Replace(".", ",").ToString("Dec"));
            }

            // Same column order and formatting as the version-3 total row.
            result.total.AddtotalRow(result.NFe[0],
                ds1.ICMSTot[0].vBC.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vICMS.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vBCST.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vST.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vProd.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vFrete.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vSeg.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vDesc.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vII.Replace(".", ","), ds1.ICMSTot[0].vIPI.Replace(".", ",").ToString("Dec"),
                ds1.ICMSTot[0].vPIS.Replace(".", ","), ds1.ICMSTot[0].vCOFINS.Replace(".", ","),
                ds1.ICMSTot[0].vOutro.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vNF.Replace(".", ",").ToString("Dec"), ds1.ICMSTot[0].vTotTrib?.Replace(".", ",").ToString("Dec"),
                ds1AuxItemNumero.ToString("##0"),
                 string.Empty, string.Empty);

            // This layout maps codes 0, 1, 2 and 9 to short labels. Any other code, including 3
            // and 4, becomes "".
            switch (ds1.transp[0].modFrete)
            {
                case "0":
                    ds1.transp[0].modFrete = "0 - Emitente";
                    break;
                case "1":
                    ds1.transp[0].modFrete = "1 - Dest/Rem";
                    break;
                case "2":
                    ds1.transp[0].modFrete = "2 - Terceiros";
                    break;
                case "9":
                    ds1.transp[0].modFrete = "9 - Sem Frete";
                    break;
                default:
                    ds1.transp[0].modFrete = "";
                    break;
            }

            result.transp.AddtranspRow(result.NFe[0], ds1.transp[0].modFrete, "", "", "", "", "", "", "", "", "");

            if (ds1.transporta.Count > 0)
            {
                result.transp[0].xNome = ds1.transporta[0].xNome;
                result.transp[0].xEnder = ds1.transporta[0].xEnder;
                result.transp[0].xMun = ds1.transporta[0].xMun;
                // A null carrier UF becomes "" instead of being read directly.
                result.transp[0].UF = ds1.transporta[0].IsUFNull() ? string.Empty : ds1.transporta[0].UF;
                result.transp[0].IE = ds1.transporta[0].IE;
                result.transp[0].documento = ds1.transporta[0].CNPJ.ToString("CNPJ");

                if (result.transp[0].documento == null)
                {
                    result.transp[0].documento = ds1.transporta[0].CPF.ToString("CPF");
                }
            }

            if (ds1.veicTransp.Count > 0)
            {
                result.transp[0].veiPlaca = ds1.veicTransp[0].placa;
                result.transp[0].veiUF = ds1.veicTransp[0].UF;
                result.transp[0].veiRNTC = ds1.veicTransp[0].RNTC;
            }

            // One volume row is always added, with nulls when no vol row exists.
            if (ds1.vol.Count > 0)
            {
                result.vol.AddvolRow(result.transp[0], ds1.vol[0].qVol, ds1.vol[0].esp, ds1.vol[0].marca, ds1.vol[0].nVol, ds1.vol[0].pesoL, ds1.vol[0].pesoB);
            }
            else
            {
                result.vol.AddvolRow(result.transp[0], null, null, null, null, null, null);
            }

            //Informações Adicionais - INICIO
            #region Dados NFE

            if (xxNome == "NF-E EMITIDA EM AMBIENTE DE HOMOLOGACAO - SEM VALOR FISCAL")
            {
                // Same homologation rule as version 3.
                sbInfoComplementares.Append("(SEM VALOR FISCAL) ");
            }

            //Tipo de Emissão
            var strTpemisNFE = _util.GetChaveMasked(ds1.infNFe[0].Id.Replace("NFe", ""));
            strTpemisNFE = strTpemisNFE.Replace(" ", "");
            // The emission-type digit is read from the same key position as in version 3.
            strTpemisNFE = strTpemisNFE.Substring(34, 1);
            switch (strTpemisNFE)
            {
                case "4":
                    sbInfoComplementares.Append("DANFE IMPRESSO EM CONTINGÊNCIA - DPEC REGULARMENTE RECEBIDA PELA RECEITA FEDERAL DO BRASIL. ");
                    break;
                case "5":
                    sbInfoComplementares.Append("DANFE IMPRESSO EM CONTINGÊNCIA - FSDA REGULARMENTE RECEBIDO PELA RECEITA FEDERAL DO BRASIL. ");
                    break;
            }

            //Data emissao
            if (!ds1.ide[0].IsdhContNull())
            {
                // Same contingency title format as version 3.
                var dataEmissao = DateTimeOffset.Parse(ds1.ide[0].dhCont, CultureInfoExtensions.GetCultureInfo());
                tituloTipoAmbienteNfe = " - " + dataEmissao.DateTime.ToString("dd/MM/yyyy HH:mm");
            }
            #endregion
            #region Dados Entrega

            //Dados Entrega
            if (ds1.entrega.Count > 0)
            {
                string xcpl = "";

                // The complement gets a trailing space only when present. The delivery text
                // includes cMun and xMun and reads entrega directly.
                xcpl = ds1.entrega[0].IsxCplNull() ? string.Empty : ds1.entrega[0].xCpl + " ";
                sbEntregaLocal.Append("\nEntrega: " + ds1.entrega[0].xLgr + ", " + ds1.entrega[0].nro + " " + xcpl + ds1.entrega[0].xBairro + " " + ds1.entrega[0].cMun + " " + ds1.entrega[0].xMun + " - " + ds1.entrega[0].UF);
                // Only a present CNPJ is appended, unformatted. No CPF is written in this mapper.
                if (!ds1.entrega[0].IsCNPJNull())
                {
                    sbEntregaLocal.Append(" CNPJ: " + ds1.entrega[0].CNPJ);
                }
            }

            string ds1Justificativa = ds1.ide[0].IsxJustNull() ? string.Empty : ds1.ide[0].xJust;
            if (ds1.infAdic.Count > 0)
            {
                string infAdFisco = string.Empty;
                string ds1Infcpl = string.Empty;
                if (ds1.infAdic[0].infAdFisco != null)
                {
                    infAdFisco = ds1.infAdic[0].infAdFisco;
                }

                if (!string.IsNullOrEmpty(ds1.infAdic[0].infCpl))
                {
                    ds1Infcpl = ds1.infAdic[0].infCpl;
                }

                // One infAd row in either branch, laid out as in the version-3 mapper.
                result.infAd.AddinfAdRow(result.NFe[0],
                        infAdFisco,
                        ds1Infcpl,
                        sbInfoComplementares.ToString(), ds1Justificativa, tituloTipoAmbienteNfe, sbEntregaLocal.ToString());
            }
            else
            {
                result.infAd.AddinfAdRow(result.NFe[0], "", "", sbInfoComplementares.ToString(), ds1Justificativa, tituloTipoAmbienteNfe, sbEntregaLocal.ToString());
            }
            //Informações Adicionais - FIM
            #endregion Dados Entrega
            return result;
        }

        #endregion

        #region [ Métodos Públicos ]

        /// <summary>
        /// Entry point that takes a logo path. It reads the file's bytes when a path is given and
        /// delegates to the byte-array overload. Because the empty-XML check sits inside the try,
        /// every failure, including that check, surfaces as a DanfeGeneratorException with an empty
        /// message and the original exception as inner.
        /// </summary>
        public DanfeDataSet GenerateDanfe(string xmlCompartilhamento, string caminhoLogo, string caminhoExportacaoXml)
        {
            try
            {
                byte[] logoBinary = null;
                // Null or empty XML is rejected before any file is read.
                if (string.IsNullOrEmpty(xmlCompartilhamento))
                {
                    throw new DanfeGeneratorException("O XML não pode ser nulo!");
                }
                if (!string.IsNullOrEmpty(caminhoLogo))
                {
                    // An empty or null path means no logo, and logoBinary stays null.
                    logoBinary = File.ReadAllBytes(caminhoLogo);
                }

                // The export path is forwarded as the byte-array overload's third argument.
                return GenerateDanfe(xmlCompartilhamento, logoBinary, caminhoExportacaoXml);
            }
            catch (Exception ex)
            {
                throw new DanfeGeneratorException(string.Empty, ex);
            }
        }

        /// <summary>
        /// Checks the XML through the utility and maps it with the version-3 reader and mapper. The
        /// eh006 flag that VerficarXml sets is not consulted here.
        /// </summary>
        public DanfeDataSet GenerateDanfe(string xmlCompartilhamento, byte[] logoBinary = null, string savePath = "")
        {
            bool eh006 = false;
            string conteudoXml = "";
            try
            {
                // VerficarXml returns the text to load and sets eh006 through ref. Only the
                // returned text is parsed afterwards.
                conteudoXml = _util.VerficarXml(xmlCompartilhamento, ref eh006);

                DanfeDataSet result = null;

                // The reader and the mapper must be paired: the version-3 dataset is only readable
                // by GetDanfeDataSetVersao3.
                NfeDataSet nfeProc = GetSourceDataSetVersao3(conteudoXml);
                result = GetDanfeDataSetVersao3(nfeProc, logoBinary);

                return result;
            }
            catch (Exception exc)
            {
                // The new exception's message carries the original message and the checked XML
                // text. The original exception is not attached as inner, so its stack trace is
                // lost here.
                throw new DanfeGeneratorException("Falha no carregamento dos dados do XML. Mensagem: "
                                                  + exc.Message + " XML=" + conteudoXml);
            }
        }



        /// <summary>
        /// Same steps as the path-taking GenerateDanfe: validate, read the logo file if a path is
        /// given, then delegate, with every failure wrapped under an empty message.
        /// </summary>
        public DanfeDataSet GenerateDanfeNFC(string xmlCompartilhamento, string caminhoLogo, string caminhoExportacaoXml)
        {
            try
            {
                byte[] logoBinary = null;
                if (string.IsNullOrEmpty(xmlCompartilhamento))
                {
                    throw new DanfeGeneratorException("O XML não pode ser nulo!");
                }
                if (!string.IsNullOrEmpty(caminhoLogo))
                {
                    logoBinary = File.ReadAllBytes(caminhoLogo);
                }

                return GenerateDanfeNFC(xmlCompartilhamento, logoBinary, caminhoExportacaoXml);
            }
            catch (Exception ex)
            {
                throw new DanfeGeneratorException(string.Empty, ex);
            }
        }

        /// <summary>
        /// Gerar DANFE, NFC
        /// </summary>
        /// <param name="xmlCompartilhamento">XML NFe</param>
        /// <param name="logoBinary">Bytes da logomarca</param>
        /// <returns>DataSet com os dados do DANFE. Caso falhe ira gerar um exception</returns>
        public DanfeDataSet GenerateDanfeNFC(string xmlCompartilhamento, byte[] logoBinary = null, string savePath = "")
        {
            // Routes by the flag set during the check: CF-e texts go to the sale or cancellation
            // pipeline, everything else to the version-4 NF-e pipeline.
            bool eh006 = false;
            string conteudoXml = "";
            try
            {
                DanfeDataSet result = null;

                // The check must run before the branch, because it is what sets eh006.
                conteudoXml = _util.VerficarXml(xmlCompartilhamento, ref eh006);


                if (eh006)
                {
                    // The cancellation test looks for the literal text "<CFeCanc>" in the caller's
                    // original string, not in the checked text, so a tag carrying attributes or a
                    // prefix does not match and the document goes to the sale pipeline.
                    if (xmlCompartilhamento.Contains("<CFeCanc>"))
                    {
                        CfeCancDataSet nfeProc = GetSourceDataSetVersao006Canc(conteudoXml);

                        result = GetDanfeDataSetVersao006Canc(nfeProc, logoBinary);
                    }
                    else
                    {
                        CfeDataSet nfeProc = GetSourceDataSetVersao006(conteudoXml);

                        result = GetDanfeDataSetVersao006(nfeProc, logoBinary);
                    }

                }
                else
                {

                    // The version-4 reader is paired with the version-4 mapper. Mixing them with
                    // the version-3 types does not compile.
                    NfeDataSet4 nfeProc = GetSourceDataSetVersao4(conteudoXml);

                    result = GetDanfeDataSetVersao4(nfeProc, logoBinary);
                }

                return result;
            }
            catch (Exception exc)
            {
                // Wrapped the same way as in GenerateDanfe: the message includes the original
                // message and the checked XML, with no inner exception.
                throw new DanfeGeneratorException("Falha no carregamento dos dados do XML. Mensagem: "
                                                  + exc.Message + " XML=" + conteudoXml);
            }

        }


        /// <summary>
        /// Gerar texto com o DANFE, NFC
        /// </summary>
        /// <param name="xmlCompartilhamento">XML NFe</param>
        /// <returns>String com o texto do DANFE. Caso falhe ira gerar um exception</returns>
        public string GenerateDanfeText(string xmlCompartilhamento)
        {
            // The text generator receives this instance's utility, so it shares the same namespace
            // setup. Any exception it throws reaches the caller unwrapped.
            var cupom = new CfeDanfeText(_util);
            return cupom.CreateDanfeText(xmlCompartilhamento);
        }

        #endregion
    }
}
