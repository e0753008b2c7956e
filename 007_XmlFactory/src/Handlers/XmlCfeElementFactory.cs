/*
 * Builds the separate XML fragments of a CFe sale request (infCFe, ide, emit, dest, entrega, det
 * items, total, pgto and infAdic) from one DadosCfe payload and the issuer data. Most methods fill
 * model objects and hand them to IBelvitiaTransform for formatting and serialization. Each
 * Generate method returns its own element for a caller to assemble, and several return null when
 * their section has no data. GenerateInfCFeTag must run before GenerateDetTag and
 * GenerateMeioPagamentoTag, because it is the only place that sets versaoCfe, which gates several
 * item and payment fields. Some methods also write back into the payload.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.Linq;
using System.Xml.Linq;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Handlers
{
    public class XmlCfeElementFactory : XmlSefazElementFactoryBase
    {
        /// <summary>
        /// Issuer registration data; GenerateEmitTag reads it for CNPJ, state and municipal
        /// registrations.
        /// </summary>
        private readonly DataEmissor _dataEmissor;
        /// <summary>
        /// Shared source for every tag; GenerateDetTag and GenerateInfAdicTag modify parts of it
        /// while building.
        /// </summary>
        private readonly DadosCfe _payload;
        private readonly IBelvitiaTransform _transform;
        /// <summary>
        /// Layout version as a digits-only integer, for example "0.08" becomes 8; it stays 0 until
        /// GenerateInfCFeTag runs, which switches off every version-gated field.
        /// </summary>
        private int versaoCfe = 0;

        /// <summary>
        /// Fills CPF when TIPOIDCONS is "1" and CNPJ when it is "2"; any other value leaves name
        /// and both ids null.
        /// </summary>
        public XElement GenerateDestTag()
        {
            var dest = new DestCfe { Cnpj = null, Cpf = null };
            var nome = _transform.FormataValor(_payload.xNome);
            switch (_payload.TIPOIDCONS)
            {
                case "1":
                    dest.Cpf = _payload.IDCONS;
                    dest.Nome = nome;
                    break;
                case "2":
                    dest.Cnpj = _payload.IDCONS;
                    dest.Nome = nome;
                    break;
            }
            return _transform.SerializeEntityCfe(dest);
        }

        /// <summary>
        /// Emits one det element per classified item, numbered from 1 in list order, each holding
        /// the product data, a tax block and optional additional info.
        /// </summary>
        public XElement GenerateDetTag()
        {
            var dets = new XElement("dets");
            var listaProdutos = ClassificaProdutos(_payload);
            var i = 1;
            foreach (var item in listaProdutos.EmptyIfNull())
            {
                // Items carrying fiscal observations or an ANP code get three decimals on the unit
                // value, and all others get two.
                var hasAnyElement = (item.ObsFiscoDetList != null && item.ObsFiscoDetList.Any()) || !string.IsNullOrWhiteSpace(item.cProdANP);
                ProdCfe prod = new ProdCfe
                {
                    CodigoProduto = _transform.FormataValor(item.cProd),
                    EAN = _transform.FormataValor(item.cEAN),
                    Produto = _transform.FormataValor(item.xProd),
                    NCM = item.NCM,
                    CFOP = item.CFOP,
                    UnidadeComercial = item.uCom,
                    QuantidadeComercial = _transform.FormataValor(item.qCom, 4),
                    ValorUnidadeComercial = _transform.FormataValor(item.vUnCom, hasAnyElement ? 3 : 2),
                    ValorDesconto = _transform.FormataValor(item.vDesc),
                    ValorOutro = _transform.FormataValor(item.vOutro),
                    IndicadorRegra = item.indRegra
                };

                //vai gerar issqn?
                var geraIcmsSn = (string.IsNullOrWhiteSpace(item.cListServ) || item.cListServ == "0") && !string.IsNullOrWhiteSpace(item.CST_CSOSN);
                // An item is treated as a service when cListServ is filled and not "0"; goods need
                // a non-blank CST_CSOSN as well, so an item lacking both gets no ICMS or ISSQN
                // group.
                var geraIssqn = !string.IsNullOrWhiteSpace(item.cListServ) && item.cListServ != "0";
                // From layout 10 on, a service item without NCM gets "00", and a blank EAN becomes
                // "SEM GTIN".
                if (versaoCfe >= 10)
                {
                    if (string.IsNullOrWhiteSpace(item.NCM))
                    {
                        if (geraIssqn) prod.NCM = "00";
                    }

                    if (string.IsNullOrWhiteSpace(prod.EAN))
                    {
                        prod.EAN = "SEM GTIN";
                    }
                }

                if (versaoCfe >= 8)
                {
                    // CEST is left-padded to seven digits, so "12345" becomes "0012345"; a blank
                    // value is set to null.
                    prod.CEST = string.IsNullOrWhiteSpace(item.CEST) ? null : item.CEST.Trim().PadLeft(7, '0');
                }

                // Zero discount and zero other values are set to null instead of a formatted zero.
                prod.ValorDesconto = _transform.StrToDouble(prod.ValorDesconto) == 0 ? null : _transform.FormataValor(prod.ValorDesconto);
                prod.ValorOutro = _transform.StrToDouble(prod.ValorOutro) == 0 ? null : _transform.FormataValor(prod.ValorOutro);

                XElement xmlProd = _transform.SerializeEntityCfe(prod);

                var xmlIcms = new XElement("ICMS");
                var xmlIssqn = new XElement("ISSQN");
                if (geraIcmsSn)
                {
                    // The same code is padded two ways, three digits as CSOSN and two as CST; "20"
                    // gives CSOSN "020" and CST "20".
                    var icmsSn = new IcmsSnCfe { Orig = item.orig, CSOSN = item.CST_CSOSN.ToString().PadLeft(3, '0') };
                    var icms = new IcmsCfe { Orig = item.orig, CST = item.CST_CSOSN.ToString().PadLeft(2, '0') };

                    var icmssn = icmsSn.CSOSN != "000";

                    CST? cst = null;
                    // Convert.ToInt32 throws on a non-numeric CST_CSOSN. Codes of 100 or more pick
                    // the CSOSN branch, while "20" (CSOSN "020", value 20) falls through and is
                    // parsed as CST "20". Enum.Parse accepts the numeric string and maps it by
                    // underlying value.
                    if (icmssn && Convert.ToInt32(item.CST_CSOSN) >= 100)
                    {
                        cst = (CST)Enum.Parse(typeof(CST), icmsSn.CSOSN);
                    }
                    else if (!string.IsNullOrWhiteSpace(icms.CST))
                    {
                        cst = (CST)Enum.Parse(typeof(CST), icms.CST);
                    }

                    switch (cst)
                    {
                        case CST.ICMSSN00:
                        case CST.ICMSSN20:
                        // The percentage prefers pICMS_SAT and falls back to pICMS when that is
                        // null.
                        case CST.ICMSSN90: icms.PercentualIcms = _transform.FormataValor(item.pICMS_SAT ?? item.pICMS); break;
                        case CST.ICMSSN40:
                        case CST.ICMSSN41:
                        case CST.ICMSSN50:
                        case CST.ICMSSN60:
                            break;
                        case CST.ICMSSN102:
                        case CST.ICMSSN300:
                        case CST.ICMSSN400:
                        case CST.ICMSSN500:
                            // Codes 300, 400 and 500 are rewritten on the payload item itself, so
                            // the element built below is named ICMSSN102; for example "500"
                            // produces ICMSSN102.
                            item.CST_CSOSN = "102";
                            break;
                        case CST.ICMSSN900: icmsSn.PercentualIcms = _transform.FormataValor(item.pICMS_SAT ?? item.pICMS); break;
                    }

                    // Element naming: codes of 100 or more become "ICMSSN" plus the three-digit
                    // code, 0/00/000/20/90 become ICMS00, and 40/41/50/60/61 become ICMS40. Any
                    // other code keeps the empty ICMS element created above.
                    if (icmssn && Convert.ToInt32(item.CST_CSOSN) >= 100)
                    {
                        xmlIcms = _transform.SerializeEntityCfe(icmsSn);
                        xmlIcms.Name = "ICMSSN" + item.CST_CSOSN.ToString().PadLeft(3, '0');
                    }
                    else if (item.CST_CSOSN == "0" || item.CST_CSOSN == "00" || item.CST_CSOSN == "000" || item.CST_CSOSN == "20" || item.CST_CSOSN == "90")
                    {
                        xmlIcms = _transform.SerializeEntityCfe(icms);
                        xmlIcms.Name = "ICMS00";
                    }
                    else if (item.CST_CSOSN == "40" || item.CST_CSOSN == "41" || item.CST_CSOSN == "50" || item.CST_CSOSN == "60" || item.CST_CSOSN == "61")
                    {
                        xmlIcms = _transform.SerializeEntityCfe(icms);
                        xmlIcms.Name = "ICMS40";
                    }
                }
                else if (geraIssqn)
                {
                    // The rate is left-padded to six characters after formatting, and the
                    // operation nature to two digits, so "1" becomes "01".
                    var issqn = new IssqnCfe
                    {
                        ValorDeducISSQN = _transform.FormataValor(item.vDeducao_ISSQN),
                        ValorAliq = _transform.FormataValor(item.vAliq_ISSQN).PadLeft(6, '0'),
                        MunFG = item.cMunFG,
                        ListServ = _transform.FormataValor(item.cListServ),
                        ServTribMun = _transform.FormataValor(item.cServico_ISSQN),
                        NatOp = string.IsNullOrWhiteSpace(item.cNatOp_ISSQN) ? null : item.cNatOp_ISSQN.PadLeft(2, '0'),
                        IndIncFisc = _transform.FormataValor(item.indIncentivo_ISSQN)
                    };
                    xmlIssqn = _transform.SerializeEntityCfe(issqn);
                }

                // PIS is serialized and placed in imposto for every item, even when CST_PIS is
                // blank and the PIS object stays empty.
                var xmlPis = new XElement("PIS");
                var pis = new PIS();
                if (!string.IsNullOrWhiteSpace(item.CST_PIS))
                {
                    // The CST is padded to two digits before parsing, so "1" selects the same case
                    // as "01". A value the enum cannot parse throws.
                    var cst = (CSTPIS)Enum.Parse(typeof(CSTPIS), item.CST_PIS.ToString().PadLeft(2, '0'));
                    var pisaliq = new PISAliq();
                    var pisqtde = new PISQtde();
                    var pisnt = new PISNT();
                    var pissn = new PISSN();
                    var pisoutr = new PISOutr();
                    switch (cst)
                    {
                        case CSTPIS.PISAliq01:
                        case CSTPIS.PISAliq02:
                        case CSTPIS.PISAliq05:
                            pisaliq.CST = item.CST_PIS.ToString().PadLeft(2, '0');
                            pisaliq.vBC = _transform.FormataValor(item.vBC_PIS);
                            // The percentage is divided by 100 before formatting with four
                            // decimals and left-padding to six characters; 1.65 becomes 0.0165.
                            pisaliq.pPIS = item.pPIS == null ? null : _transform.FormataValor(item.pPIS / 100, 4).PadLeft(6, '0');
                            pis.PISAliq = pisaliq;
                            break;
                        case CSTPIS.PISQtde03:
                            pisqtde.CST = item.CST_PIS.ToString().PadLeft(2, '0');
                            pisqtde.qBCProd = _transform.FormataValor(item.qBCProd_PIS, 4);
                            pisqtde.vAliqProd = _transform.FormataValor(item.vAliqProd_PIS, 4);
                            pis.PISQtde = pisqtde;
                            break;
                        case CSTPIS.PISNT04:
                        case CSTPIS.PISNT06:
                        case CSTPIS.PISNT07:
                        case CSTPIS.PISNT08:
                        case CSTPIS.PISNT09:
                            pisnt.CST = item.CST_PIS.ToString().PadLeft(2, '0');
                            pis.PISNT = pisnt;
                            break;
                        case CSTPIS.PISSN49:
                            pissn.CST = item.CST_PIS.ToString().PadLeft(2, '0');
                            pis.PISSN = pissn;
                            break;
                        case CSTPIS.PISOutr99:
                            pisoutr.CST = item.CST_PIS.ToString().PadLeft(2, '0');
                            pisoutr.vBC = _transform.FormataValor(item.vBC_PIS);
                            pisoutr.pPIS = item.pPIS == null ? null : _transform.FormataValor(item.pPIS / 100, 4).PadLeft(6, '0');
                            pisoutr.qBCProd = _transform.FormataValor(item.qBCProd_PIS, 4);
                            pisoutr.vAliqProd = _transform.FormataValor(item.vAliqProd_PIS, 4);
                            pis.PISOutr = pisoutr;
                            break;
                    }
                }
                xmlPis = _transform.SerializeEntityCfe(pis);

                //XML - COFINS
                var xmlCof = new XElement("COFINS");
                // Unlike PIS, the COFINS group is added to imposto only when CST_COF is filled.
                var statusCof = false;
                var cofins = new COFINS();
                if (!string.IsNullOrWhiteSpace(item.CST_COF))
                {
                    statusCof = true;
                    var cst = (CSTCOFINS)Enum.Parse(typeof(CSTCOFINS), item.CST_COF.ToString().PadLeft(2, '0'));
                    var cofinsaliq = new COFINSAliq();
                    var cofinsqtde = new COFINSQtde();
                    var cofinsnt = new COFINSNT();
                    var cofinssn = new COFINSSN();
                    var cofinsoutr = new COFINSOutr();
                    switch (cst)
                    {
                        case CSTCOFINS.COFINSAliq01:
                        case CSTCOFINS.COFINSAliq02:
                        case CSTCOFINS.COFINSAliq05:
                            cofinsaliq.CST = item.CST_COF.ToString().PadLeft(2, '0');
                            cofinsaliq.vBC = _transform.FormataValor(item.vBC_COF);
                            cofinsaliq.pCOFINS = item.pCOFINS == null ? null : _transform.FormataValor(item.pCOFINS / 100, 4).PadLeft(6, '0');
                            cofins.COFINSAliq = cofinsaliq;
                            break;
                        case CSTCOFINS.COFINSQtde03:
                            cofinsqtde.CST = item.CST_COF.ToString().PadLeft(2, '0');
                            cofinsqtde.qBCProd = _transform.FormataValor(item.qBCProd_COF, 4);
                            cofinsqtde.vAliqProd = _transform.FormataValor(item.vAliqProd_COF, 4);
                            cofins.COFINSQtde = cofinsqtde;
                            break;
                        case CSTCOFINS.COFINSNT04:
                        case CSTCOFINS.COFINSNT06:
                        case CSTCOFINS.COFINSNT07:
                        case CSTCOFINS.COFINSNT08:
                        case CSTCOFINS.COFINSNT09:
                            cofinsnt.CST = item.CST_COF.ToString().PadLeft(2, '0');
                            cofins.COFINSNT = cofinsnt;
                            break;
                        case CSTCOFINS.COFINSSN49:
                            cofinssn.CST = item.CST_COF.ToString().PadLeft(2, '0');
                            cofins.COFINSSN = cofinssn;
                            break;
                        case CSTCOFINS.COFINSOutr99:
                            cofinsoutr.CST = item.CST_COF.ToString().PadLeft(2, '0');
                            // For CST 99, a base value takes precedence. Quantity and per-unit
                            // rate are used only when there is no base, the quantity is above zero
                            // and the rate is present; otherwise only the CST is written.
                            if (item.vBC_COF is not null)
                            {
                                cofinsoutr.vBC = _transform.FormataValor(item.vBC_COF);
                                cofinsoutr.pCOFINS = item.pCOFINS == null ? null : _transform.FormataValor(item.pCOFINS / 100, 4).PadLeft(6, '0');
                            }
                            else if ((item.qBCProd_COF is not null and > 0) && item.vAliqProd_COF is not null)
                            {
                                cofinsoutr.qBCProd = _transform.FormataValor(item.qBCProd_COF, 4);
                                cofinsoutr.vAliqProd = _transform.FormataValor(item.vAliqProd_COF, 4);
                            }

                            cofins.COFINSOutr = cofinsoutr;
                            break;
                    }
                }
                xmlCof = _transform.SerializeEntityCfe(cofins);
                //FIM XML COFINS

                var infAdicProd = new InfAdicProd() { InfAdProd = item.infAdProd };
                var xmlInfAdicProd = new XElement("infAdProd", infAdicProd.InfAdProd);

                // Observations are appended inside the serialized prod element. Entries missing
                // either the field name or the text are skipped.
                if (item.ObsFiscoDetList is not null)
                {
                    foreach (var infAdic in item.ObsFiscoDetList)
                    {
                        if (string.IsNullOrWhiteSpace(infAdic.xCampoDet) || string.IsNullOrWhiteSpace(infAdic.xTextoDet))
                        {
                            continue;
                        }

                        XElement xmlObsFiscoDet = new XElement("obsFiscoDet", new XAttribute("xCampoDet", infAdic.xCampoDet), new XElement("xTextoDet", infAdic.xTextoDet));
                        xmlProd.Add(xmlObsFiscoDet);
                    }
                }

                // The ANP code is added only from layout 10 on, even though hasAnyElement already
                // counted it for the unit-value decimals.
                if (!string.IsNullOrWhiteSpace(item.cProdANP) && versaoCfe >= 10)
                {
                    var xmlAnp = new XElement("cANP", item.cProdANP);
                    xmlProd.Add(xmlAnp);
                }

                // Null children are ignored by XElement, so vItem12741 appears only for a positive
                // tax total and infAdProd only when the text is not null. ICMS output is wrapped
                // in a new ICMS element around the named child, while ISSQN is copied as is.
                XElement xmlDet = new XElement("det",
                    new XAttribute("nItem", i),
                        xmlProd,
                        new XElement("imposto", new object[]
                        {
                            item.vTotTrib > 0 ? new XElement("vItem12741", _transform.FormataValor(item.vTotTrib)) : null,
                            geraIcmsSn ? new XElement("ICMS", xmlIcms) : (geraIssqn ? new XElement(xmlIssqn) : null),
                            xmlPis,
                            statusCof ? xmlCof : null
                        }),
                        infAdicProd.InfAdProd != null ? xmlInfAdicProd : null
                    );
                dets.Add(xmlDet);
                i++;
            }

            return dets;
        }

        /// <summary>
        /// Requires the payload to be a DadosNFCe at runtime, since the rating indicator is read
        /// through that cast. A blank indicator defaults to "S".
        /// </summary>
        public XElement GenerateEmitTag()
        {
            var emit = new EmitCfe
            {
                Cnpj = _dataEmissor.Pessoa.CNPJCPF,
                IE = _transform.FormataValor(_dataEmissor.Pessoa.InscricaoEstadual),
                IndicadorRateioIssqn = string.IsNullOrWhiteSpace(((DadosNFCe)this._payload).IndRatISSQN) ? "S" : ((DadosNFCe)this._payload).IndRatISSQN.Trim()
            };
            // The municipal registration is written only when at least one item in ItemNFCeList is
            // a service and the issuer has one. This checks the raw list, not the classified list
            // used for det.
            var dets = this._payload.ItemNFCeList.Where(item => !string.IsNullOrWhiteSpace(item.cListServ) && item.cListServ != "0");
            var serviceInfo = dets.Any() && !string.IsNullOrWhiteSpace(_dataEmissor.Pessoa.InscricaoMunicipal);
            if (serviceInfo)
            {
                emit.IM = _dataEmissor.Pessoa.InscricaoMunicipal.Trim();
            }

            return _transform.SerializeEntityCfe(emit);
        }

        /// <summary>
        /// Returns null when there is no delivery street, so the whole entrega section depends on
        /// that one field.
        /// </summary>
        public XElement GenerateEntregaTag()
        {
            if (string.IsNullOrWhiteSpace(_payload.xLgrEntrega)) return null;
            var entrega = new Entrega
            {
                Logradouro = _transform.FormataValor(_payload.xLgrEntrega),
                Numero = _payload.nroEntrega,
                Complemento = _transform.FormataValor(_payload.xCplEntrega),
                Bairro = _transform.FormataValor(_payload.xBairroEntrega),
                Municipio = _transform.FormataValor(_payload.xMunEntrega),
                Uf = _payload.xUFEntrega
            };
            return _transform.SerializeEntityCfe(entrega);
        }

        public XElement GenerateIdeTag()
        {
            var ide = new IdeCfe()
            {
                Cnpj = _payload.CNPJ_Software_House,
                SignAC = _payload.SignAC,
                NumeroCaixa = _payload.NumeroCaixa.ToString().PadLeft(3, '0')
            };

            return _transform.SerializeEntityCfe(ide);
        }

        /// <summary>
        /// Returns null for a null or empty infCpl. Otherwise it trims the text, strips accents and
        /// stores the result back into the payload, so later readers of infCpl see the cleaned
        /// value.
        /// </summary>
        public XElement GenerateInfAdicTag()
        {
            if (string.IsNullOrEmpty(_payload.infCpl))
            {
                return null;
            }

            var infCpl = _payload.infCpl.Trim();

            _payload.infCpl = infCpl.RemoveAccents();

            XElement xmlInfAdicTag = new XElement("infAdic");
            xmlInfAdicTag.Add(new XElement("infCpl", _payload.infCpl.Trim()));

            return xmlInfAdicTag;
        }

        public XElement GenerateInfCFeTag()
        {
            var infCfe = new XElement("infCFe");
            infCfe.Add(new XAttribute("versaoDadosEnt", _payload.VersaoLayout));
            // The dots are removed before parsing, so "0.10" gives 10. A failed parse sets
            // versaoCfe to 0, which disables the gated fields in the item and payment tags. This
            // method must run before those tags.
            int.TryParse(_payload.VersaoLayout.Replace(".", ""), out versaoCfe);
            return infCfe;
        }

        public XElement GenerateMeioPagamentoTag()
        {
            XElement mainXmlPagTag = new XElement("pgto");
            foreach (var mp in _payload.PagNFCeList)
            {
                var meioPagamento = new MeioPagamento
                {
                    CodigoMP = mp.TPag.ToString().PadLeft(2, '0'),
                    ValorMP = _transform.FormataValor(mp.VPag),
                    CodigoAdmC = string.IsNullOrWhiteSpace(mp.CAdmC) ? null : mp.CAdmC.PadLeft(3, '0')
                };
                if (versaoCfe >= 9)
                {
                    // From layout 9 on, the authorization code comes from the first card with a
                    // non-null CAut. If that code is whitespace it is dropped, and later cards are
                    // not tried.
                    string cod = mp.CardNFCeList?.FirstOrDefault(x => x.CAut != null)?.CAut;
                    if (!string.IsNullOrWhiteSpace(cod))
                    {
                        meioPagamento.CodigoAut = cod;
                    }
                }

                XElement xmlMpTag = _transform.SerializeEntityCfe(meioPagamento);
                mainXmlPagTag.Add(xmlMpTag);
            };

            return mainXmlPagTag;
        }

        /// <summary>
        /// A subtotal discount takes precedence over vDesc, and a subtotal surcharge over vOutro.
        /// The DescAcrEntr element is included only when at least one of them is positive.
        /// </summary>
        public XElement GenerateTotalTag()
        {
            var descAcres = new DescAcrEntr();
            var acrescDescExists = false;
            if (_payload.vDescSubtot > 0)
            {
                descAcres.ValorDescSubtot = _transform.FormataValor(_payload.vDescSubtot);
                acrescDescExists = true;
            }
            else if (_payload.vDesc > 0)
            {
                descAcres.ValorDescSubtot = _transform.FormataValor(_payload.vDesc);
                acrescDescExists = true;
            }

            if (_payload.vAcresSubtot > 0)
            {
                descAcres.ValorAcresSubtot = _transform.FormataValor(_payload.vAcresSubtot);
                acrescDescExists = true;
            }
            else if (_payload.vOutro > 0)
            {
                descAcres.ValorAcresSubtot = _transform.FormataValor(_payload.vOutro);
                acrescDescExists = true;
            }

            var xmlDescAcres = _transform.SerializeEntityCfe(descAcres);
            XElement xmlTotal = new XElement("total",
                 acrescDescExists ? xmlDescAcres : null,
                 _payload.vTotTrib > 0 ? new XElement("vCFeLei12741", _transform.FormataValor(_payload.vTotTrib)) : null
            );
            return xmlTotal;
        }

        /// <summary>
        /// Stores the three collaborators as given, with no null checks. versaoCfe stays 0 until
        /// GenerateInfCFeTag is called.
        /// </summary>
        public XmlCfeElementFactory(DadosCfe payload, DataEmissor emissor, IBelvitiaTransform transform)
        {
            _payload = payload;
            _dataEmissor = emissor;
            _transform = transform;
        }
    }
}
