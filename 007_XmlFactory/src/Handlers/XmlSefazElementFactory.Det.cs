/*
 * Builds the per-item det elements of a fiscal document XML and returns them under one dets root.
 * For each item from ClassificaProdutos, a Prod model is filled, adjusted and serialized first.
 * Then one ICMS group or an ISSQN group is chosen from the item's codes, followed by the PIS,
 * PIS-ST, COFINS, COFINS-ST, interstate destination and returned-IPI groups. Everything is
 * combined with the additional item data into a det numbered by nItem. Values become strings
 * through _transform, models become elements through _transform.SerializeEntity, and flags on
 * _configurationXml switch optional fields on or off.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using XmlFactory.Models.Autorizacao;
using CST = MidaZa.Domain.Models.CST;
using CSTPIS = MidaZa.Domain.Models.CSTPIS;
using Icms = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.Icms;
using ICMSSN = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMSSN;
using ICMS02 = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMS02;
using ICMS15 = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMS15;
using ICMS53 = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMS53;
using ICMS61 = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMS61;
using ICMS70 = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMS70;
using ICMS90 = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMS90;
using ICMSUFDest = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMSUFDest;
using PIS = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.PIS;
using PISST = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.PISST;
using ImpostoDevol = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ImpostoDevol;
using IpiImpostoDevol = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.IpiImpostoDevol;
using ISSQN = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ISSQN;
using COFINSST = XmlFactory.Models.Autorizacao.COFINSST;
using COFINSNT = XmlFactory.Models.Autorizacao.COFINSNT;
using COFINSAliq = XmlFactory.Models.Autorizacao.COFINSAliq;
using COFINSOutr = XmlFactory.Models.Autorizacao.COFINSOutr;
using COFINS = XmlFactory.Models.Autorizacao.COFINS;
using CSTCOFINS = MidaZa.Domain.Models.CSTCOFINS;
using COFINSQtde = XmlFactory.Models.Autorizacao.COFINSQtde;
using InfAdicProd = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.InfAdicProd;
using PISAliq = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.PISAliq;
using PISOutr = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.PISOutr;
using PISNT = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.PISNT;
using PISQtde = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.PISQtde;
using Prod = XmlFactory.Models.Autorizacao.Prod;
using GCred = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.GCred;

namespace XmlFactory.Handlers
{
    public sealed partial class XmlSefazElementFactory : XmlSefazElementFactoryBase
    {
        /// <summary>
        /// The environment argument only affects the first item's description. All other input
        /// comes from _payload, _configurationXml and _transform. The result is one dets element
        /// holding a det per item, numbered 1, 2, 3 in the order the items are returned.
        /// </summary>
        public XElement GenerateDetTag(SefazEnvironment enviromentType)
        {
            // The wrapper uses the namespace in CommonConsts.NameSpaceSchemaNFCe, the same
            // namespace given to every det and renamed tax element below, so parent and children
            // match.
            var detElementRoot = new XElement(CommonConsts.NameSpaceSchemaNFCe + "dets");
            // Items are taken from ClassificaProdutos over the whole payload, and their order here
            // fixes the nItem numbering written on each det.
            var dets = ClassificaProdutos(_payload);

            // Counter for the nItem attribute. It also picks out the first item for the
            // homologation text, and it is incremented only after the det has been added.
            var item = 1;

            foreach (var itemNFCe in dets.EmptyIfNull())
            {
                // gtin is the raw cEAN, with null turned into an empty string. It is used only as
                // the fallback for cEANTrib, and unlike prod.cEAN it is not trimmed.
                var gtin = itemNFCe.cEAN ?? string.Empty;

                // indBemMovelUsado is passed through only when UtilizaNT2025_002 is on. With the
                // flag off, the Prod property stays null whatever the item holds.
                var bemMovelUsado = _configurationXml.UtilizaNT2025_002 ? itemNFCe.indBemMovelUsado : null;

                // Quantities are formatted with 4 decimals, the commercial unit price with 10 and
                // money values with 2. Tax-side fields fall back to commercial ones when absent:
                // cEANTrib to gtin, uTrib to uCom, qTrib to qCom. vUnTrib falls back to vUnCom but
                // is then formatted with 4 decimals, while a given vUnTrib uses 10. indTot
                // defaults to 1 when IndTot is null, and vFrete and vSeg go through
                // FormataValorGreaterThanZero instead of FormataValor.
                var prod = new Prod
                {
                    cProd = _transform.FormataValor(itemNFCe.cProd),
                    cEAN = itemNFCe.cEAN == null ? "" : itemNFCe.cEAN.Trim(),
                    xProd = _transform.FormataValor(itemNFCe.xProd),
                    NCM = itemNFCe.NCM,
                    CFOP = itemNFCe.CFOP,
                    uCom = itemNFCe.uCom,
                    qCom = _transform.FormataValor(itemNFCe.qCom, 4),
                    vUnCom = _transform.FormataValor(itemNFCe.vUnCom, 10),
                    vProd = _transform.FormataValor(itemNFCe.vProd, 2),
                    cEANTrib = itemNFCe.cEANTrib ?? gtin,
                    uTrib = itemNFCe.uTrib ?? itemNFCe.uCom,
                    qTrib = !itemNFCe.qTrib.HasValue ? _transform.FormataValor(itemNFCe.qCom, 4) : _transform.FormataValor(itemNFCe.qTrib, 4),
                    vUnTrib = !itemNFCe.vUnTrib.HasValue ? _transform.FormataValor(itemNFCe.vUnCom, 4) : _transform.FormataValor(itemNFCe.vUnTrib, 10),
                    vDesc = _transform.FormataValor(itemNFCe.vDesc, 2),
                    vOutro = _transform.FormataValor(itemNFCe.vOutro, 2),
                    vFrete = _transform.FormataValorGreaterThanZero(itemNFCe.vFrete, 2),
                    vSeg = _transform.FormataValorGreaterThanZero(itemNFCe.vSeg, 2),
                    indTot = itemNFCe.IndTot != null ? itemNFCe.IndTot.GetValueOrDefault() : (byte)1,
                    xPed = _transform.FormataValor(itemNFCe.xPed),
                    nItemPed = _transform.FormataValor(itemNFCe.nItemPed),
                    indBemMovelUsado = bemMovelUsado,
                    nRECOPI = itemNFCe.nRECOPI
                };

                // Only the first item in the homologation environment is changed; later items keep
                // their own descriptions. The assignment runs after the initializer, so it
                // replaces the formatted xProd.
                if (enviromentType == SefazEnvironment.Homologacao && item == 1)
                {
                    prod.xProd = "NOTA FISCAL EMITIDA EM AMBIENTE DE HOMOLOGACAO - SEM VALOR FISCAL";
                }

                // tpCredPresIBSZFM needs both the UtilizaNT2025_002_v1_30 flag and a value on the
                // item. It is written as the ToString of that value, and otherwise the property is
                // left untouched.
                if (_configurationXml.UtilizaNT2025_002_v1_30 &&
                    itemNFCe.tpCredPresIBSZFM.HasValue)
                {
                    prod.tpCredPresIBSZFM = itemNFCe.tpCredPresIBSZFM.Value.ToString();
                }

                // Barcodes and EXTIPI are set after the initializer. The barcodes go through
                // FormataValor, while EXTIPI is copied unchanged.
                prod.cBarra = _transform.FormataValor(itemNFCe.cBarra);
                prod.cBarraTrib = _transform.FormataValor(itemNFCe.cBarraTrib);
                prod.EXTIPI = itemNFCe.EXTIPI;

                // NVE codes are collected one per entry of NVEXMLList, keeping their order and any
                // duplicates.
                var nveList = new List<string>();
                foreach (var nve in itemNFCe.NVEXMLList.EmptyIfNull())
                {
                    nveList.Add(nve.NVE);
                }
                // prod.NVE is assigned only when at least one code was collected. An item without
                // NVE entries therefore leaves the property as Prod initializes it, instead of
                // setting an empty array.
                if (nveList.Any())
                {
                    prod.NVE = nveList.ToArray();
                }

                // CEST is left-padded with zeros to seven characters, so "123456" becomes
                // "0123456". A null CEST stays null through ?., and PadLeft never shortens, so a
                // longer value passes through unchanged.
                prod.CEST = itemNFCe.CEST?.PadLeft(7, '0');
                // indEscala, CNPJFab and cBenef are passed through FormataValor with no decimal
                // count, the same as cProd and xProd.
                prod.indEscala = _transform.FormataValor(itemNFCe.indEscala);
                prod.CNPJFab = _transform.FormataValor(itemNFCe.CNPJFab);
                prod.cBenef = _transform.FormataValor(itemNFCe.cBenef);

                // Credit groups are built only under UtilizaNT2019_001. With the flag off,
                // prod.gCred is not touched here.
                if (_configurationXml.UtilizaNT2019_001)
                {
                    var creditoPresumidoList = GenerateCredPresumido(itemNFCe.CreditoPresumidoList);

                    // A list that IsNullOrEmpty reports as empty is stored as null rather than as
                    // an empty collection.
                    prod.gCred = creditoPresumidoList.IsNullOrEmpty() ? null : creditoPresumidoList;
                }

                // vDesc and vOutro were formatted in the initializer and are parsed back here; a
                // value that compares equal to 0 becomes null. So vDesc 0 ends up null, while 0.5
                // keeps its formatted text. This must run after the initializer and before prod is
                // serialized.
                prod.vDesc = _transform.StrToDouble(prod.vDesc).CompareTo(0) == 0 ? null : prod.vDesc;
                prod.vOutro = _transform.StrToDouble(prod.vOutro).CompareTo(0) == 0 ? null : prod.vOutro;

                // Each helper receives this item and the same prod instance, and all of them run
                // before prod is serialized. Whatever they set on prod therefore reaches itemEle,
                // and anything set on prod after serialization would not.
                GenerateTagMedicamentos(itemNFCe, prod);
                GenerateTagDeclaracaoImportacao(itemNFCe, prod);
                GenerateTagDetalheExportacao(itemNFCe, prod);
                GenerateTagVeiculoProd(itemNFCe, prod);
                GenerateTagCombustivel(itemNFCe, prod);
                GenerateTagRastro(itemNFCe, prod);
                GenerateTagArmamento(itemNFCe, prod);

                // From here on prod is no longer read. itemEle is the element placed right after
                // the nItem attribute in det.
                var itemEle = _transform.SerializeEntity(prod);

                // isIss selects the ICMS path, not ISSQN. It is true when cListServ is blank or
                // "0" and a CST_CSOSN is present. For example, cListServ "0" with CST_CSOSN "00"
                // takes the ICMS path.
                var isIss = (string.IsNullOrWhiteSpace(itemNFCe.cListServ) || itemNFCe.cListServ == "0") && !string.IsNullOrWhiteSpace(itemNFCe.CST_CSOSN);

                // isSubstituicao selects the ISSQN path: cListServ must be non-blank and not "0".
                // The two flags are never both true. Both are false when cListServ is blank or "0"
                // and CST_CSOSN is blank, and then the item gets neither an ICMS nor an ISSQN
                // group.
                var isSubstituicao = !string.IsNullOrWhiteSpace(itemNFCe.cListServ) && itemNFCe.cListServ != "0";

                // icmsTag is replaced on the ICMS path and issqnTag on the ISSQN path. icmsPartTag
                // and icmsSTTag stay null off the ICMS path, and isCstless40 records whether the
                // ICMSSN-named group was written.
                var icmsTag = new XElement("ICMS");
                var issqnTag = new XElement("ISSQN");
                var ipiTag = new XElement("IPI");
                XElement icmsPartTag = null;
                XElement icmsSTTag = null;
                var isCstless40 = false;

                if (isIss)
                {
                    // Every candidate group is built up front with orig and the code, but only one
                    // of them is serialized further down, picked by the code. CSOSN is padded to
                    // three digits and CST to two, so code "2" gives CSOSN "002" and CST "02".
                    var icms00Default = new ICMSSN
                    {
                        orig = itemNFCe.orig,
                        CSOSN = itemNFCe.CST_CSOSN.PadLeft(3, '0')
                    };

                    var icmsDefault = new Icms
                    {
                        orig = itemNFCe.orig,
                        CST = itemNFCe.CST_CSOSN.PadLeft(2, '0')
                    };

                    // PadLeft(1, '0') leaves any non-empty string unchanged, so icms02.CST is the
                    // raw code, which is "02" whenever this group is serialized.
                    var icms02 = new ICMS02
                    {
                        orig = itemNFCe.orig,
                        CST = itemNFCe.CST_CSOSN.PadLeft(1, '0')
                    };

                    // icms70 is serialized only for the raw code "10". Code "70" uses icms72, a
                    // separate ICMS70 instance, so fields filled on one never appear under the
                    // other's code.
                    var icms70 = new ICMS70
                    {
                        orig = itemNFCe.orig,
                        CST = itemNFCe.CST_CSOSN.PadLeft(2, '0')
                    };

                    var icms15 = new ICMS15
                    {
                        orig = itemNFCe.orig,
                        CST = itemNFCe.CST_CSOSN.PadLeft(2, '0')
                    };

                    var icms53 = new ICMS53
                    {
                        orig = itemNFCe.orig,
                        CST = itemNFCe.CST_CSOSN.PadLeft(2, '0')
                    };

                    var icms61 = new ICMS61
                    {
                        orig = itemNFCe.orig,
                        CST = itemNFCe.CST_CSOSN.PadLeft(2, '0')
                    };

                    var icms72 = new ICMS70
                    {
                        orig = itemNFCe.orig,
                        CST = itemNFCe.CST_CSOSN.PadLeft(2, '0')
                    };

                    var icms90 = new ICMS90
                    {
                        orig = itemNFCe.orig,
                        CST = itemNFCe.CST_CSOSN.PadLeft(2, '0')
                    };

                    // responseOrigin is false only when three-digit padding yields "000", which
                    // happens for "0", "00" and "000". Those codes never take the ICMSSN path;
                    // "00", for example, goes down the CST chain and is parsed from
                    // icmsDefault.CST.
                    var responseOrigin = !icms00Default.CSOSN.Equals("000");

                    // This is the starting value used when no branch below parses a code, and in
                    // that case it reaches the switch as -1.
                    var cst = (CST)(-1);

                    // Codes of 100 and above with responseOrigin true are parsed from the
                    // three-digit CSOSN, so "101" becomes (CST)101. Convert.ToInt32 runs only when
                    // responseOrigin is true and throws FormatException for a non-numeric code.
                    // Enum.Parse accepts a numeric string even when CST has no member with that
                    // value; such a value then reaches the default case and throws
                    // InvalidOperationException.
                    if (responseOrigin && Convert.ToInt32(itemNFCe.CST_CSOSN) >= 100)
                    {
                        cst = (CST)Enum.Parse(typeof(CST), icms00Default.CSOSN);
                    }
                    else if (itemNFCe.CST_CSOSN == "02")
                    {
                        // The specific two-digit codes are matched against the raw string. So "2"
                        // does not equal "02" here; it falls through to the last branch, where
                        // icmsDefault.CST "02" parses to the same value, but the group serialized
                        // later is icmsDefault, named ICMS02.
                        cst = (CST)Enum.Parse(typeof(CST), icms02.CST);
                    }
                    else if (itemNFCe.CST_CSOSN == "15")
                    {
                        cst = (CST)Enum.Parse(typeof(CST), icms15.CST);
                    }
                    else if (itemNFCe.CST_CSOSN == "53")
                    {
                        cst = (CST)Enum.Parse(typeof(CST), icms53.CST);
                    }
                    else if (itemNFCe.CST_CSOSN == "61")
                    {
                        cst = (CST)Enum.Parse(typeof(CST), icms61.CST);
                    }
                    else if (itemNFCe.CST_CSOSN == "70")
                    {
                        cst = (CST)Enum.Parse(typeof(CST), icms72.CST);
                    }
                    else if(itemNFCe.CST_CSOSN == "90")
                    {
                        cst = (CST)Enum.Parse(typeof(CST), icms90.CST);
                    }
                    else
                    {
                        // This check holds on this path, because isIss requires CST_CSOSN to
                        // contain a non-blank character and padding keeps it. For example, "41"
                        // parses from "41" and "0" parses from "00".
                        if (!string.IsNullOrWhiteSpace(icmsDefault.CST))
                        {
                            cst = (CST)Enum.Parse(typeof(CST), icmsDefault.CST);
                        }
                    }

                    // itemCSOSN starts as the raw code, and some cases below overwrite it. After
                    // the switch, it is itemCSOSN, not the raw code, that decides the ICMSSN
                    // element name.
                    var itemCSOSN = itemNFCe.CST_CSOSN;
                    // Each case fills only the object that is serialized for its codes. Many cases
                    // call CalculateFcpValueBelow001 with a base, a rate and an amount; when it
                    // returns a value, that value replaces the amount just formatted.
                    switch (cst)
                    {
                        case CST.Tributado:

                            // The FCP rate and amount are passed to FormataValor only when they
                            // are above zero; otherwise null is passed in their place.
                            icmsDefault.modBC = _transform.FormataValor(itemNFCe.modBC, 0);
                            icmsDefault.vBC = _transform.FormataValor(itemNFCe.vBC, 2);
                            icmsDefault.pICMS = _transform.FormataValor(itemNFCe.pICMS, 4);
                            icmsDefault.vICMS = _transform.FormataValor(itemNFCe.vICMS, 2);
                            icmsDefault.pFCP = _transform.FormataValor(itemNFCe.pFCP != null && itemNFCe.pFCP > 0 ? (double)itemNFCe.pFCP : null, 4);
                            icmsDefault.vFCP = _transform.FormataValor(itemNFCe.vFCP != null && itemNFCe.vFCP > 0 ? (double)itemNFCe.vFCP : null, 2);

                            // This case recomputes FCP with vBC as its base, while the other
                            // own-operation cases use vBCFCP and the ST cases use vBCFCPST.
                            var valorFcpCalculadoE2 = CalculateFcpValueBelow001(itemNFCe.vBC, itemNFCe.pFCP, itemNFCe.vFCP);

                            if (valorFcpCalculadoE2.HasValue)
                            {
                                icmsDefault.vFCP = _transform.FormataValor(valorFcpCalculadoE2.Value, 2);
                            }

                            break;
                        case CST.Substituicao:
                            // qBCMono is formatted only when present, while vICMSMono and
                            // adRemICMS are formatted whatever their value.
                            icms02.qBCMono = itemNFCe.qBCMono != null ? _transform.FormataValor(itemNFCe.qBCMono, 4) : null;
                            icms02.vICMSMono = _transform.FormataValor(itemNFCe.vICMSMono, 2);
                            icms02.adRemICMS = _transform.FormataValor(itemNFCe.adRemICMS, 4);
                            break;
                        case CST.TributadoComST:
                            icms70.modBC = _transform.FormataValor(itemNFCe.modBC, 0);
                            icms70.vBC = _transform.FormataValor(itemNFCe.vBC, 2);
                            icms70.pICMS = _transform.FormataValor(itemNFCe.pICMS, 4);
                            icms70.vICMS = _transform.FormataValor(itemNFCe.vICMS, 2);
                            icms70.modBCST = _transform.FormataValor(itemNFCe.modBCST, 0);
                            icms70.pRedBCST = _transform.FormataValor(itemNFCe.pRedBCST, 4);
                            icms70.pICMSST = _transform.FormataValor(itemNFCe.pICMSST, 4);
                            // pMVAST, vBCFCPST, pFCPST and vFCPST become null when they parse to
                            // 0, so zero values leave no field. The core ICMS and ICMS-ST values
                            // above are formatted even when they are zero.
                            icms70.pMVAST = _transform.StrToDouble(itemNFCe.pMVAST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.pMVAST, 4);
                            icms70.vBCST = _transform.FormataValor(itemNFCe.vBCST, 2);
                            icms70.vICMSST = _transform.FormataValor(itemNFCe.vICMSST, 2);
                            icms70.vBCFCPST = _transform.StrToDouble(itemNFCe.vBCFCPST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.vBCFCPST, 2);
                            icms70.pFCPST = _transform.StrToDouble(itemNFCe.pFCPST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.pFCPST, 4);
                            icms70.vFCPST = _transform.StrToDouble(itemNFCe.vFCPST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.vFCPST, 2);
                            icms70.vBCFCP = _transform.FormataValor(itemNFCe.vBCFCP != null && itemNFCe.vBCFCP > 0 ? (double)itemNFCe.vBCFCP : null, 2);
                            icms70.pFCP = _transform.FormataValor(itemNFCe.pFCP != null && itemNFCe.pFCP > 0 ? (double)itemNFCe.pFCP.Value : null, 4);
                            icms70.vFCP = _transform.FormataValor(itemNFCe.vFCP != null && itemNFCe.vFCP > 0 ? (double)itemNFCe.vFCP : null, 2);

                            var valorFcpCalculado = CalculateFcpValueBelow001(itemNFCe.vBCFCP, itemNFCe.pFCP, itemNFCe.vFCP);
                            if (valorFcpCalculado.HasValue)
                            {
                                icms70.vFCP = _transform.FormataValor(valorFcpCalculado.Value, 2);
                            }

                            // Deducted ST ICMS is written only when it is above zero. Its reason
                            // is written only when motDesICMSST is above zero, so 3 gives "3"
                            // while 0 or null gives null.
                            icms70.vICMSSTDeson = _transform.FormataValor(itemNFCe.vICMSSTDeson != null && itemNFCe.vICMSSTDeson > 0 ? (double)itemNFCe.vICMSSTDeson : null, 2);
                            icms70.motDesICMSST = !itemNFCe.motDesICMSST.HasValue || itemNFCe.motDesICMSST.Value <= 0 ? null : itemNFCe.motDesICMSST.Value.ToString();
                            break;
                        case CST.CobradoAnteriormentePorST:
                            // For this group both the operation and the retained quantities are
                            // formatted only when present, while the amounts and ad rem rates are
                            // always formatted.
                            icms15.qBCMono = itemNFCe.qBCMono != null ? _transform.FormataValor(itemNFCe.qBCMono, 4) : null;
                            icms15.vICMSMono = _transform.FormataValor(itemNFCe.vICMSMono, 2);
                            icms15.vICMSMonoReten = _transform.FormataValor(itemNFCe.vICMSMonoReten, 2);
                            icms15.qBCMonoReten = itemNFCe.qBCMonoReten != null ? _transform.FormataValor(itemNFCe.qBCMonoReten, 4) : null;
                            icms15.adRemICMS = _transform.FormataValor(itemNFCe.adRemICMS, 4);
                            icms15.adRemICMSReten = _transform.FormataValor(itemNFCe.adRemICMSReten, 4);

                            // pRedAdRem and motRedAdRem are written together or not at all; having
                            // one without the other leaves both unset.
                            if (itemNFCe.pRedAdRem != null && itemNFCe.motRedAdRem != null)
                            {
                                icms15.pRedAdRem = _transform.FormataValor(itemNFCe.pRedAdRem, 2);
                                icms15.motRedAdRem = _transform.FormataValor(itemNFCe.motRedAdRem, 0);
                            }

                            break;
                        case CST.TributadoPorReducao:
                            icmsDefault.modBC = _transform.FormataValor(itemNFCe.modBC, 0);
                            icmsDefault.pRedBC = _transform.FormataValor(itemNFCe.pRedBC, 4);
                            icmsDefault.pICMS = _transform.FormataValor(itemNFCe.pICMS, 4);
                            // vICMSDeson becomes null when it parses to 0 or less. motDesICMS on
                            // the next line is written only when vICMSDeson ended up non-blank, so
                            // these two lines must stay in this order.
                            icmsDefault.vICMSDeson = _transform.StrToDouble(itemNFCe.vICMSDeson) <= 0 ? null : _transform.FormataValor(itemNFCe.vICMSDeson, 2);
                            icmsDefault.motDesICMS = !string.IsNullOrWhiteSpace(icmsDefault.vICMSDeson) ? _transform.FormataValor(itemNFCe.motDesICMS, 0) : null;
                            icmsDefault.vBC = _transform.FormataValor(itemNFCe.vBC, 2);
                            icmsDefault.vICMS = _transform.FormataValor(itemNFCe.vICMS, 2);
                            icmsDefault.vBCFCP = _transform.FormataValor(itemNFCe.vBCFCP != null && itemNFCe.vBCFCP > 0 ? (double)itemNFCe.vBCFCP : null, 2);
                            icmsDefault.pFCP = _transform.FormataValor(itemNFCe.pFCP != null && itemNFCe.pFCP > 0 ? (double)itemNFCe.pFCP.Value : null, 4);
                            icmsDefault.vFCP = _transform.FormataValor(itemNFCe.vFCP != null && itemNFCe.vFCP > 0 ? (double)itemNFCe.vFCP : null, 2);

                            var valorFcpCalculado2 = CalculateFcpValueBelow001(itemNFCe.vBCFCP, itemNFCe.pFCP, itemNFCe.vFCP);
                            if (valorFcpCalculado2.HasValue)
                            {
                                icmsDefault.vFCP = _transform.FormataValor(valorFcpCalculado2.Value, 2);
                            }

                            // indDeduzDeson is written only under UtilizaNT2023_004, here and in
                            // the other cases that carry a deducted amount.
                            if (_configurationXml.UtilizaNT2023_004)
                            {
                                icmsDefault.indDeduzDeson = _transform.FormataValor(itemNFCe.indDeduzDeson, 0);
                            }
                            break;
                        case CST.TributadoPorReducaoComST:

                            // This case fills only the ST and deducted fields on icmsDefault. Zero
                            // MVA, ST reduction and FCP-ST values become null, while the ST base,
                            // rate and amount are always formatted.
                            icmsDefault.modBCST = _transform.FormataValor(itemNFCe.modBCST, 0);
                            icmsDefault.pMVAST = _transform.StrToDouble(itemNFCe.pMVAST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.pMVAST, 4);
                            icmsDefault.pRedBCST = _transform.StrToDouble(itemNFCe.pRedBCST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.pRedBCST, 4);
                            icmsDefault.vBCST = _transform.FormataValor(itemNFCe.vBCST, 2);
                            icmsDefault.pICMSST = _transform.FormataValor(itemNFCe.pICMSST, 4);
                            icmsDefault.vICMSST = _transform.FormataValor(itemNFCe.vICMSST, 2);

                            icmsDefault.vBCFCPST = _transform.StrToDouble(itemNFCe.vBCFCPST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.vBCFCPST, 2);
                            icmsDefault.pFCPST = _transform.StrToDouble(itemNFCe.pFCPST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.pFCPST, 4);
                            icmsDefault.vFCPST = _transform.StrToDouble(itemNFCe.vFCPST).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.vFCPST, 2);

                            // FCP-ST is recomputed from the ST base, rate and amount, and the
                            // result overrides vFCPST when a value comes back.
                            var valorFcpCalculado3 = CalculateFcpValueBelow001(itemNFCe.vBCFCPST, itemNFCe.pFCPST, itemNFCe.vFCPST);
                            if (valorFcpCalculado3.HasValue)
                            {
                                icmsDefault.vFCPST = _transform.FormataValor(valorFcpCalculado3.Value, 2);
                            }

                            icmsDefault.vICMSDeson = _transform.StrToDouble(itemNFCe.vICMSDeson) <= 0 ? null : _transform.FormataValor(itemNFCe.vICMSDeson, 2);
                            icmsDefault.motDesICMS = !string.IsNullOrWhiteSpace(icmsDefault.vICMSDeson) ? _transform.FormataValor(itemNFCe.motDesICMS, 0) : null;

                            if (_configurationXml.UtilizaNT2023_004)
                            {
                                icmsDefault.indDeduzDeson = _transform.FormataValor(itemNFCe.indDeduzDeson, 0);
                            }
                            break;
                        case CST.Isenta:
                        case CST.NaoTributada:
                        case CST.Suspensao:
                            // valor50 is the formatted vICMSDeson, or null when it parses to 0,
                            // and vICMS wins when it is above 0. vICMS 10 with vICMSDeson 5 writes
                            // the formatted 10; vICMS 0 with vICMSDeson 5 writes the formatted 5;
                            // both 0 write null, and then motDesICMS is not written either.
                            var valor50 = _transform.StrToDouble(itemNFCe.vICMSDeson).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.vICMSDeson, 2);
                            icmsDefault.vICMSDeson = _transform.StrToDouble(itemNFCe.vICMS) <= 0 ? valor50 : _transform.FormataValor(itemNFCe.vICMS, 2);
                            icmsDefault.motDesICMS = !string.IsNullOrWhiteSpace(icmsDefault.vICMSDeson) ? _transform.FormataValor(itemNFCe.motDesICMS, 0) : null;
                            if (_configurationXml.UtilizaNT2023_004)
                            {
                                icmsDefault.indDeduzDeson = _transform.FormataValor(itemNFCe.indDeduzDeson, 0);
                            }
                            break;
                        case CST.PartilhaDoIcmsEntreUfs:
                            icmsDefault.modBC = _transform.FormataValor(itemNFCe.modBC, 0);
                            // Most values in this case go through FormataValorGreaterThanZero,
                            // unlike the FormataValor used by the other icmsDefault cases.
                            // cBenefRBC additionally needs UtilizaNT2019_001.
                            icmsDefault.vBC = _transform.FormataValorGreaterThanZero(itemNFCe.vBC, 2);
                            icmsDefault.pRedBC = _transform.FormataValorGreaterThanZero(itemNFCe.pRedBC, 4);
                            if (_configurationXml.UtilizaNT2019_001)
                            {
                                icmsDefault.cBenefRBC = _transform.FormataValor(itemNFCe.cBenefRBC);
                            }

                            icmsDefault.pICMS = _transform.FormataValorGreaterThanZero(itemNFCe.pICMS, 4);
                            icmsDefault.vICMS = _transform.FormataValorGreaterThanZero(itemNFCe.vICMS, 2);
                            icmsDefault.vBCFCP = _transform.FormataValorGreaterThanZero(itemNFCe.vBCFCP, 2);
                            icmsDefault.pFCP = _transform.FormataValorGreaterThanZero(itemNFCe.pFCP, 4);
                            icmsDefault.vFCP = _transform.FormataValorGreaterThanZero(itemNFCe.vFCP, 2);
                            
                            var valorFcpCalculado4 = CalculateFcpValueBelow001(itemNFCe.vBCFCP, itemNFCe.pFCP, itemNFCe.vFCP);
                            if (valorFcpCalculado4.HasValue)
                            {
                                icmsDefault.vFCP = _transform.FormataValor(valorFcpCalculado4.Value, 2);
                            }
                            
                            // The deferred and effective FCP values are also passed through
                            // FormataValorGreaterThanZero, after the FCP recompute.
                            icmsDefault.pFCPDif = _transform.FormataValorGreaterThanZero(itemNFCe.pFCPDif, 4);
                            icmsDefault.vFCPDif = _transform.FormataValorGreaterThanZero(itemNFCe.vFCPDif, 2);
                            icmsDefault.vFCPEfet = _transform.FormataValorGreaterThanZero(itemNFCe.vFCPEfet, 2);
                            break;
                        case CST.ICMSSTRetidoAnteriormente:
                            // Every ICMS53 field is formatted directly, with no null or zero
                            // checks.
                            icms53.qBCMono = _transform.FormataValor(itemNFCe.qBCMono, 4);
                            icms53.adRemICMS = _transform.FormataValor(itemNFCe.adRemICMS, 4);
                            icms53.vICMSMonoOp = _transform.FormataValor(itemNFCe.vICMSMonoOp, 2);
                            icms53.pDif = _transform.FormataValor(itemNFCe.pDif, 4);
                            icms53.vICMSMonoDif = _transform.FormataValor(itemNFCe.vICMSMonoDif, 2);
                            icms53.vICMSMono = _transform.FormataValor(itemNFCe.vICMSMono, 2);
                            break;
                        case CST.ICMSSTCobradoAnteriormente:
                            // This case has three independent groups, each written only when its
                            // ValidGrupo check returns true, and all of them use
                            // FormataValorDefault. In the second group, the retained FCP amount
                            // can still be replaced by the recomputed value.
                            var validaGrupo1 = ValidGrupo1(itemNFCe);
                            if (validaGrupo1)
                            {
                                icmsDefault.vBCSTRet = _transform.FormataValorDefault(itemNFCe.vBCSTRet, 2);
                                icmsDefault.pST = _transform.FormataValorDefault(itemNFCe.pST, 4);
                                icmsDefault.ICMSSubstituto = _transform.FormataValorDefault(itemNFCe.vICMSSubstituto, 2);
                                icmsDefault.vICMSSTRet = _transform.FormataValorDefault(itemNFCe.vICMSSTRet, 2);
                            }


                            var validaGrupo2 = ValidGrupo2(itemNFCe);
                            if (validaGrupo2)
                            {
                                icmsDefault.ValorBaseCalculoFcpStRetido = _transform.FormataValorDefault(itemNFCe.vBCFCPSTRet, 2);
                                icmsDefault.PercentualFcpStRetido = _transform.FormataValorDefault(itemNFCe.pFCPSTRet, 4);
                                icmsDefault.ValorFcpStRetido = _transform.FormataValorDefault(itemNFCe.vFCPSTRet, 2);

                                var valorFcpCalculado5 = CalculateFcpValueBelow001(itemNFCe.vBCFCPSTRet, itemNFCe.pFCPSTRet, itemNFCe.vFCPSTRet);
                                if (valorFcpCalculado5.HasValue)
                                {
                                    icmsDefault.ValorFcpStRetido = _transform.FormataValor(valorFcpCalculado5.Value, 2);
                                }

                            }


                            var validaGrupo3 = ValidGrupo3(itemNFCe);
                            if (validaGrupo3)
                            {
                                icmsDefault.PercentualReducaoBaseCalculoEfetivo = _transform.FormataValorDefault(itemNFCe.pRedBCEfet, 4);
                                icmsDefault.ValorBaseCalculoEfetivo = _transform.FormataValorDefault(itemNFCe.vBCEfet, 2);
                                icmsDefault.AliquotaIcmsEfetivo = _transform.FormataValorDefault(itemNFCe.pICMSEfet, 4);
                                icmsDefault.ValorIcmsEfetivo = _transform.FormataValorDefault(itemNFCe.vICMSEfet, 2);
                            }

                            break;
                        case CST.Estrangeira:
                            // qBCMonoRet is formatted only when present, while the amount and ad
                            // rem rate always are.
                            icms61.qBCMonoRet = itemNFCe.qBCMonoRet != null ? _transform.FormataValor(itemNFCe.qBCMonoRet, 4) : null;
                            icms61.vICMSMonoRet = _transform.FormataValor(itemNFCe.vICMSMonoRet, 2);
                            icms61.adRemICMSRet = _transform.FormataValor(itemNFCe.adRemICMSRet, 4);
                            break;
                        case CST.TributadoPorReducaoComIcmsCobradoST:
                            icms72.modBC = _transform.FormataValor(itemNFCe.modBC, 0);
                            icms72.pRedBC = _transform.FormataValor(itemNFCe.pRedBC, 4);
                            icms72.vBC = _transform.FormataValor(itemNFCe.vBC, 2);
                            icms72.pICMS = _transform.FormataValor(itemNFCe.pICMS, 4);
                            icms72.vICMS = _transform.FormataValor(itemNFCe.vICMS, 2);
                            icms72.modBCST = _transform.FormataValor(itemNFCe.modBCST, 0);
                            // For icms72, the optional MVA, ST reduction and FCP fields go through
                            // FormataValorGreaterThanZero, while the core ICMS and ICMS-ST values
                            // use FormataValor.
                            icms72.pMVAST = _transform.FormataValorGreaterThanZero(itemNFCe.pMVAST, 4);
                            icms72.pRedBCST = _transform.FormataValorGreaterThanZero(itemNFCe.pRedBCST, 4);
                            icms72.vBCST = _transform.FormataValor(itemNFCe.vBCST, 2);
                            icms72.pICMSST = _transform.FormataValor(itemNFCe.pICMSST, 4);
                            icms72.vICMSST = _transform.FormataValor(itemNFCe.vICMSST, 2);
                            icms72.vBCFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vBCFCPST, 2);
                            icms72.pFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.pFCPST, 4);
                            icms72.vFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vFCPST, 2);
                            icms72.vBCFCP = _transform.FormataValorGreaterThanZero(itemNFCe.vBCFCP, 2);
                            icms72.pFCP = _transform.FormataValorGreaterThanZero(itemNFCe.pFCP, 4);
                            icms72.vFCP = _transform.FormataValorGreaterThanZero(itemNFCe.vFCP, 2);

                            var valorFcpCalculado6 = CalculateFcpValueBelow001(itemNFCe.vBCFCP, itemNFCe.pFCP, itemNFCe.vFCP);
                            if (valorFcpCalculado6.HasValue)
                            {
                                icms72.vFCP = _transform.FormataValor(valorFcpCalculado6.Value, 2);
                            }

                            icms72.vICMSDeson = _transform.FormataValorGreaterThanZero(itemNFCe.vICMSDeson, 2);
                            // The reason follows the amount: motDesICMS is written only when the
                            // vICMSDeson just set is non-blank.
                            icms72.motDesICMS = !string.IsNullOrWhiteSpace(icms72.vICMSDeson) ? _transform.FormataValor(itemNFCe.motDesICMS, 0) : null;
                            icms72.vICMSSTDeson = _transform.FormataValorGreaterThanZero(itemNFCe.vICMSSTDeson, 2);
                            icms72.motDesICMSST = !itemNFCe.motDesICMSST.HasValue || itemNFCe.motDesICMSST.Value <= 0 ? null : itemNFCe.motDesICMSST.Value.ToString();

                            if (_configurationXml.UtilizaNT2023_004)
                            {
                                // Here indDeduzDeson is written with ToString instead of
                                // FormataValor, and null stays null.
                                icms72.indDeduzDeson = itemNFCe.indDeduzDeson == null ? null : itemNFCe.indDeduzDeson.ToString();
                            }
                            
                            break;
                        case CST.OutrasOperacoes:
                            // This case fills the own-operation, ST, FCP and deducted fields of
                            // icms90. pMVAST, pRedBC and the FCP values go through
                            // FormataValorGreaterThanZero, while pRedBCST uses plain FormataValor.
                            icms90.modBC = _transform.FormataValor(itemNFCe.modBC, 0);
                            icms90.vBC = _transform.FormataValor(itemNFCe.vBC, 2);
                            icms90.vICMSDeson = _transform.FormataValorGreaterThanZero(itemNFCe.vICMSDeson, 2);
                            icms90.motDesICMS = !string.IsNullOrWhiteSpace(icms90.vICMSDeson) ? _transform.FormataValor(itemNFCe.motDesICMS, 0) : null;
                            icms90.pRedBC = _transform.FormataValorGreaterThanZero(itemNFCe.pRedBC, 4);
                            icms90.pICMS = _transform.FormataValor(itemNFCe.pICMS, 4);
                            icms90.vICMS = _transform.FormataValor(itemNFCe.vICMS, 2);
                            icms90.modBCST = _transform.FormataValor(itemNFCe.modBCST, 0);
                            icms90.pMVAST = _transform.FormataValorGreaterThanZero(itemNFCe.pMVAST, 4);
                            icms90.pRedBCST = _transform.FormataValor(itemNFCe.pRedBCST, 4);
                            icms90.pICMSST = _transform.FormataValor(itemNFCe.pICMSST, 4);
                            icms90.vBCST = _transform.FormataValor(itemNFCe.vBCST, 2);
                            icms90.vICMSST = _transform.FormataValor(itemNFCe.vICMSST, 2);
                            icms90.vBCFCP = _transform.FormataValorGreaterThanZero(itemNFCe.vBCFCP, 2);
                            icms90.pFCP = _transform.FormataValorGreaterThanZero(itemNFCe.pFCP, 4);
                            icms90.vFCP = _transform.FormataValorGreaterThanZero(itemNFCe.vFCP, 2);
                            icms90.vBCFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vBCFCPST, 2);
                            icms90.pFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.pFCPST, 4);
                            icms90.vFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vFCPST, 2);

                            var valorFcpCalculado7 = CalculateFcpValueBelow001(itemNFCe.vBCFCP, itemNFCe.pFCP, itemNFCe.vFCP);
                            if (valorFcpCalculado7.HasValue)
                            {
                                icms90.vFCP = _transform.FormataValor(valorFcpCalculado7.Value, 2);
                            }

                            icms90.vICMSSTDeson = _transform.FormataValorGreaterThanZero(itemNFCe.vICMSSTDeson, 2);
                            icms90.motDesICMSST = !itemNFCe.motDesICMSST.HasValue || itemNFCe.motDesICMSST.Value <= 0 ? null : itemNFCe.motDesICMSST.Value.ToString();

                            icms90.vICMSDeson = _transform.FormataValorGreaterThanZero(itemNFCe.vICMSDeson, 2);
                            icms90.motDesICMS = !string.IsNullOrWhiteSpace(icms90.vICMSDeson) ? _transform.FormataValor(itemNFCe.motDesICMS, 0) : null;

                            if (_configurationXml.UtilizaNT2023_004)
                            {
                                icms90.indDeduzDeson = _transform.FormataValor(itemNFCe.indDeduzDeson, 0);
                            }
                            break;
                        case CST.TributadaIntegralmente:
                            // Here modBCST is cleared. pCredSN is dropped through
                            // FormataValorGreaterThanZero, while vCredICMSSN always goes through
                            // FormataValor.
                            icms00Default.modBCST = null;
                            icms00Default.pCredSN = _transform.FormataValorGreaterThanZero(itemNFCe.pCredSN, 4);
                            icms00Default.vCredICMSSN = _transform.FormataValor(itemNFCe.vCredICMSSN, 2);
                            break;
                        case CST.Isenta102:
                        case CST.NaoTributada103:
                        case CST.ImunesCF300:
                        case CST.SuspensaoCF400:
                            icms00Default.modBCST = null;
                            icms00Default.CSOSN = itemNFCe.CST_CSOSN.PadLeft(3, '0');
                            // All four codes share one element name, because itemCSOSN becomes
                            // "102". For example, a raw "103" is written as ICMSSN102 while its
                            // CSOSN field keeps "103".
                            itemCSOSN = "102";
                            break;
                        case CST.ComPermissao:
                            // This case writes both the SN credit and the full ST block onto
                            // icms00Default, and the FCP-ST amount can then be replaced by the
                            // recomputed value.
                            icms00Default.vCredICMSSN = _transform.FormataValor(itemNFCe.vCredICMSSN, 2);
                            icms00Default.modBCST = _transform.FormataValor(itemNFCe.modBCST, 0);
                            icms00Default.pCredSN = _transform.FormataValor(itemNFCe.pCredSN, 4);
                            icms00Default.pRedBCST = _transform.FormataValor(itemNFCe.pRedBCST, 4);
                            icms00Default.pICMSST = _transform.FormataValor(itemNFCe.pICMSST, 4);
                            icms00Default.pMVAST = _transform.FormataValorGreaterThanZero(itemNFCe.pMVAST, 4);
                            icms00Default.vBCST = _transform.FormataValor(itemNFCe.vBCST, 2);
                            icms00Default.vICMSST = _transform.FormataValor(itemNFCe.vICMSST, 2);
                            icms00Default.vBCFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vBCFCPST, 2);
                            icms00Default.pFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.pFCPST, 4);
                            icms00Default.vFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vFCPST, 2);

                            var valorFcpCalculado8 = CalculateFcpValueBelow001(itemNFCe.vBCFCPST, itemNFCe.pFCPST, itemNFCe.vFCPST);
                            if (valorFcpCalculado8.HasValue)
                            {
                                icms00Default.vFCPST = _transform.FormataValor(valorFcpCalculado8.Value, 2);
                            }

                            break;
                        case CST.ComPermissao2:
                        case CST.ComPermissao3:
                            // Both codes are written under the ICMSSN202 element name, while the
                            // CSOSN field keeps the raw code padded to three digits.
                            itemCSOSN = "202";
                            icms00Default.modBCST = _transform.FormataValor(itemNFCe.modBCST, 0);
                            icms00Default.pRedBCST = _transform.FormataValor(itemNFCe.pRedBCST, 4);
                            icms00Default.pICMSST = _transform.FormataValor(itemNFCe.pICMSST, 4);
                            icms00Default.pMVAST = _transform.FormataValorGreaterThanZero(itemNFCe.pMVAST, 4);
                            icms00Default.vBCST = _transform.FormataValor(itemNFCe.vBCST, 2);
                            icms00Default.vICMSST = _transform.FormataValor(itemNFCe.vICMSST, 2);
                            icms00Default.vBCFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vBCFCPST, 2);
                            icms00Default.pFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.pFCPST, 4);
                            icms00Default.vFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vFCPST, 2);

                            var valorFcpCalculado9 = CalculateFcpValueBelow001(itemNFCe.vBCFCPST, itemNFCe.pFCPST, itemNFCe.vFCPST);
                            if (valorFcpCalculado9.HasValue)
                            {
                                icms00Default.vFCPST = _transform.FormataValor(valorFcpCalculado9.Value, 2);
                            }
                            break;
                        case CST.ComContraresho:
                            // This case has three optional groups with separate triggers. The
                            // retained ST group needs a non-null vBCSTRet, the retained FCP-ST
                            // group needs vBCFCPSTRet above 0, and the effective group needs a
                            // non-null vBCEfet. The retained ST fields use
                            // FormataValorGreaterThanZero and the effective ones FormataValor.
                            if (itemNFCe.vBCSTRet != null)
                            {
                                icms00Default.modBCST = null;
                                icms00Default.vBCSTRet = _transform.FormataValorGreaterThanZero(itemNFCe.vBCSTRet, 2);
                                icms00Default.pST = _transform.FormataValorGreaterThanZero(itemNFCe.pST, 4);
                                icms00Default.ValorIcmsSubstituto = _transform.FormataValorGreaterThanZero(itemNFCe.vICMSSubstituto, 2);
                                icms00Default.vICMSSTRet = _transform.FormataValorGreaterThanZero(itemNFCe.vICMSSTRet, 2);
                            }

                            if (itemNFCe.vBCFCPSTRet != null && itemNFCe.vBCFCPSTRet > 0)
                            {

                                icms00Default.vBCFCPSTRet = _transform.FormataValorDefault(itemNFCe.vBCFCPSTRet, 2);
                                icms00Default.pFCPSTRet = _transform.FormataValorDefault(itemNFCe.pFCPSTRet, 4);
                                icms00Default.vFCPSTRet = _transform.FormataValorDefault(itemNFCe.vFCPSTRet, 2);

                                var valorFcpCalculado10 = CalculateFcpValueBelow001(itemNFCe.vBCFCPSTRet, itemNFCe.pFCPSTRet, itemNFCe.vFCPSTRet);
                                if (valorFcpCalculado10.HasValue)
                                {
                                    icms00Default.vFCPSTRet = _transform.FormataValor(valorFcpCalculado10.Value, 2);
                                }
                            }

                            if (itemNFCe.vBCEfet != null)
                            {
                                icms00Default.pRedBCEfet = _transform.FormataValor(itemNFCe.pRedBCEfet, 4);
                                icms00Default.vBCEfet = _transform.FormataValor(itemNFCe.vBCEfet, 2);
                                icms00Default.pICMSEfet = _transform.FormataValor(itemNFCe.pICMSEfet, 4);
                                icms00Default.vICMSEfet = _transform.FormataValor(itemNFCe.vICMSEfet, 2);
                            }
                            break;
                        case CST.Outros:
                            // Outros fills the own-operation fields, the ST fields and the SN
                            // credit on icms00Default. The values that may be zero go through
                            // FormataValorGreaterThanZero.
                            icms00Default.modBC = _transform.FormataValor(itemNFCe.modBC, 0);
                            icms00Default.vBC = _transform.FormataValor(itemNFCe.vBC, 2);
                            icms00Default.vBCST = _transform.FormataValorGreaterThanZero(itemNFCe.vBCST, 2);
                            icms00Default.pRedBC = _transform.FormataValorGreaterThanZero(itemNFCe.pRedBC, 4);
                            icms00Default.pICMS = _transform.FormataValor(itemNFCe.pICMS, 4);
                            icms00Default.pCredSN = _transform.FormataValor(itemNFCe.pCredSN, 4);
                            icms00Default.pMVAST = _transform.FormataValor(itemNFCe.pMVAST, 4);
                            icms00Default.pRedBCST = _transform.FormataValorGreaterThanZero(itemNFCe.pRedBCST, 4);
                            icms00Default.pICMSST = _transform.FormataValor(itemNFCe.pICMSST, 4);
                            icms00Default.vICMS = _transform.FormataValor(itemNFCe.vICMS, 2);
                            icms00Default.vICMSST = _transform.FormataValor(itemNFCe.vICMSST, 2);
                            icms00Default.vCredICMSSN = _transform.FormataValor(itemNFCe.vCredICMSSN, 2);
                            icms00Default.modBCST = _transform.FormataValor(itemNFCe.modBCST, 0);
                            icms00Default.vBCFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vBCFCPST, 2);
                            icms00Default.pFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.pFCPST, 4);
                            icms00Default.vFCPST = _transform.FormataValorGreaterThanZero(itemNFCe.vFCPST, 2);

                            var valorFcpCalculado11 = CalculateFcpValueBelow001(itemNFCe.vBCFCPST, itemNFCe.pFCPST, itemNFCe.vFCPST);
                            if (valorFcpCalculado11.HasValue)
                            {
                                icms00Default.vFCPST = _transform.FormataValor(valorFcpCalculado11.Value, 2);
                            }
                            break;
                        default:
                            // This is reached when cst matches no case, including the -1 starting
                            // value and numbers that Enum.Parse accepted without a named case. The
                            // exception leaves GenerateDetTag, so no dets element is returned for
                            // any item.
                            throw new InvalidOperationException("Unexpected Case CST");
                    }

                    // Both tags are built for every item on the ICMS path, from the item alone. If
                    // either one is non-null, it later replaces the regular group inside the ICMS
                    // wrapper.
                    icmsPartTag = GenerateItemICMSPartTag(itemNFCe);
                    icmsSTTag = GenerateItemICMSSTTag(itemNFCe);
                    isCstless40 = false;

                    // The ICMSSN name uses itemCSOSN, which the switch may have replaced: a raw
                    // "101" gives ICMSSN101, and a code whose case sets itemCSOSN to "102" gives
                    // ICMSSN102. Setting isCstless40 here decides where the partition and ST tags
                    // go.
                    if (responseOrigin && Convert.ToInt32(itemCSOSN) >= 100)
                    {
                        icmsTag = _transform.SerializeEntity(icms00Default);
                        // The serialized element is renamed in the schema namespace, so its name
                        // comes from the code and not from the model type.
                        icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMSSN" + itemCSOSN.PadLeft(3, '0');
                        isCstless40 = true;
                    }
                    else
                    {
                        // Codes below 100, plus "0", "00" and "000", pick the object by exact raw
                        // string. The name is "ICMS" followed by the code padded to two digits, so
                        // "0" is serialized from icmsDefault as ICMS00.
                        if (itemNFCe.CST_CSOSN == "02")
                        {
                            icmsTag = _transform.SerializeEntity(icms02);
                            icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS" + itemNFCe.CST_CSOSN.PadLeft(2, '0');
                        }
                        else if (itemNFCe.CST_CSOSN == "10")
                        {
                            // Code "10" is the only one serialized from icms70, so the fields of
                            // the case that fills icms70 appear only under ICMS10.
                            icmsTag = _transform.SerializeEntity(icms70);
                            icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS" + itemNFCe.CST_CSOSN.PadLeft(2, '0');
                        }
                        else if (itemNFCe.CST_CSOSN == "15")
                        {
                            icmsTag = _transform.SerializeEntity(icms15);
                            icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS" + itemNFCe.CST_CSOSN.PadLeft(2, '0');
                        }
                        else if (itemNFCe.CST_CSOSN == "53")
                        {
                            icmsTag = _transform.SerializeEntity(icms53);
                            icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS" + itemNFCe.CST_CSOSN.PadLeft(2, '0');
                        }
                        else if (itemNFCe.CST_CSOSN == "61")
                        {
                            icmsTag = _transform.SerializeEntity(icms61);
                            icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS" + itemNFCe.CST_CSOSN.PadLeft(2, '0');
                        }
                        else if (itemNFCe.CST_CSOSN == "70")
                        {
                            icmsTag = _transform.SerializeEntity(icms72);
                            icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS" + itemNFCe.CST_CSOSN.PadLeft(2, '0');
                        }
                        else if (itemNFCe.CST_CSOSN == "90")
                        {
                            icmsTag = _transform.SerializeEntity(icms90);
                            icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS" + itemNFCe.CST_CSOSN.PadLeft(2, '0');
                        }
                        else
                        {
                            icmsTag = _transform.SerializeEntity(icmsDefault);
                            icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS" + itemNFCe.CST_CSOSN.PadLeft(2, '0');
                        }
                    }

                    // Codes "41" and "50" are renamed to ICMS40, sharing that element with code
                    // 40. The match is on the exact raw string, so "041" keeps the name ICMS041.
                    if (itemNFCe.CST_CSOSN == "41" || itemNFCe.CST_CSOSN == "50") 
                        icmsTag.Name = CommonConsts.NameSpaceSchemaNFCe + "ICMS40";
                }
                else
                {
                    if (isSubstituicao)
                    {
                        // ISSQN fields are formatted without zero checks, except cMun, which
                        // becomes null when cMun_ISSQN is 0. The rate uses 4 decimals and the
                        // amounts use 2.
                        var issqn = new ISSQN
                        {
                            vBC = _transform.FormataValor(itemNFCe.vBC_ISSQN, 2),
                            vISSQN = _transform.FormataValor(itemNFCe.vISSQN, 2),
                            cMunFG = itemNFCe.cMunFG,
                            cListServ = itemNFCe.cListServ,
                            vAliq = _transform.FormataValor(itemNFCe.vAliq_ISSQN, 4),
                            vDeducao = _transform.FormataValor(itemNFCe.vDeducao_ISSQN, 2),
                            vOutro = _transform.FormataValor(itemNFCe.vOutro_ISSQN, 2),
                            vDescIncond = _transform.FormataValor(itemNFCe.vDescIncond_ISSQN, 2),
                            vDescCond = _transform.FormataValor(itemNFCe.vDescCond_ISSQN, 2),
                            vISSRet = _transform.FormataValor(itemNFCe.vISSRet_ISSQN, 2),
                            indISS = itemNFCe.indISS_ISSQN,
                            cServico = itemNFCe.cServico_ISSQN,
                            cMun = itemNFCe.cMun_ISSQN == 0 ? null : itemNFCe.cMun_ISSQN.ToString(),
                            cPais = itemNFCe.cPais_ISSQN,
                            nProcesso = itemNFCe.nProcesso_ISSQN,
                            indIncentivo = itemNFCe.indIncentivo_ISSQN
                        };

                        // issqnTag keeps the serializer's element name; unlike the ICMS groups, it
                        // is not renamed.
                        issqnTag = _transform.SerializeEntity(issqn);
                    }
                }

                XElement pisTag = null;
                XElement pisSTTag = null;
                XElement cofinsSTTag = null;

                // PIS is built only when CST_PIS is non-blank. The code is padded to two digits
                // before parsing, so "1" and "01" parse alike, and a non-numeric string that is
                // not a member name throws from Enum.Parse.
                if (!string.IsNullOrWhiteSpace(itemNFCe.CST_PIS))
                {
                    var cst = (CSTPIS)Enum.Parse(typeof(CSTPIS), itemNFCe.CST_PIS.PadLeft(2, '0'));

                    // All four subgroups are created, but each case that does not throw assigns
                    // exactly one of them to pis, so the serialized PIS holds a single subgroup.
                    var pis = new PIS();
                    var pisAliq = new PISAliq();
                    var pisQtde = new PISQtde();
                    var pisNT = new PISNT();
                    var pisOutr = new PISOutr();

                    switch (cst)
                    {
                        case CSTPIS.AliquotaBasica:
                        case CSTPIS.OperacaoTributavelComAliquotaDiferenciada:

                            // Value-based PIS uses the base and amount with 2 decimals and the
                            // rate with 4.
                            pisAliq.CST = itemNFCe.CST_PIS.PadLeft(2, '0');
                            pisAliq.vBC = _transform.FormataValor(itemNFCe.vBC_PIS, 2);
                            pisAliq.pPIS = _transform.FormataValor(itemNFCe.pPIS, 4);
                            pisAliq.vPIS = _transform.FormataValor(itemNFCe.vPIS, 2);
                            pis.PISAliq = pisAliq;

                            break;

                        case CSTPIS.QuantidadeBase:

                            // Quantity-based PIS uses the quantity with 4 decimals and both the
                            // per-unit rate and the amount with 2.
                            pisQtde.CST = itemNFCe.CST_PIS.PadLeft(2, '0');
                            pisQtde.qBCProd = _transform.FormataValor(itemNFCe.qBCProd_PIS, 4);
                            pisQtde.vAliqProd = _transform.FormataValor(itemNFCe.vAliqProd_PIS, 2);
                            pisQtde.vPIS = _transform.FormataValor(itemNFCe.vPIS, 2);
                            pis.PISQtde = pisQtde;

                            break;

                        case CSTPIS.OperacaoAliquotaZero:
                        case CSTPIS.OperacaoIsenta:
                        case CSTPIS.OperacaoSemIncidencia:
                        case CSTPIS.OperacaoSuspensivaImunidadeOUIsencao:
                        case CSTPIS.OperacaoSuspensivaObrigacaoLegal:
                        case CSTPIS.OperacaoSuspensivaDecisaoJudicial:

                            // The non-taxed codes carry only the CST.
                            pisNT.CST = itemNFCe.CST_PIS.PadLeft(2, '0');
                            pis.PISNT = pisNT;

                            break;

                        default:
                            // Codes that reach the default case are accepted only in 49–56, 60–67,
                            // 70–75, 98 and 99, so 99 yields PISOutr. Any other value throws, and
                            // GenerateDetTag then returns nothing.
                            var codigoPis = (int)cst;
                            var isOutrasOperacoesPis = (codigoPis >= 49 && codigoPis <= 56)
                                || (codigoPis >= 60 && codigoPis <= 67)
                                || (codigoPis >= 70 && codigoPis <= 75)
                                || codigoPis == 98
                                || codigoPis == 99;

                            if (!isOutrasOperacoesPis)
                                throw new InvalidOperationException("Unexpected Case CSTPIS");

                            pisOutr.CST = itemNFCe.CST_PIS.PadLeft(2, '0');
                            pisOutr.vPIS = _transform.FormataValor(itemNFCe.vPIS, 2);

                            // The value basis is used when both vBC_PIS and pPIS are present.
                            // Otherwise the quantity basis is written, even if its own inputs are
                            // null.
                            if (itemNFCe.vBC_PIS != null && itemNFCe.pPIS != null)
                            {
                                pisOutr.vBC = _transform.FormataValor(itemNFCe.vBC_PIS, 2);
                                pisOutr.pPIS = _transform.FormataValor(itemNFCe.pPIS, 4);
                            }
                            else
                            {
                                pisOutr.qBCProd = _transform.FormataValor(itemNFCe.qBCProd_PIS, 4);
                                pisOutr.vAliqProd = _transform.FormataValor(itemNFCe.vAliqProd_PIS, 2);
                            }

                            pis.PISOutr = pisOutr;

                            break;
                    }

                    pisTag = _transform.SerializeEntity(pis);
                }

                // PIS-ST is driven by the PISST flag, independently of CST_PIS. vPIS is always
                // written. The basis is value-based when both vBC and the rate exist, otherwise
                // quantity-based when both the quantity and the unit rate exist, and otherwise
                // absent. The unit rate here uses 4 decimals, against the 2 used in PISQtde.
                if (itemNFCe.PISST)
                {
                    var pisST = new PISST
                    {
                        vPIS = _transform.FormataValor(itemNFCe.vPISST, 2)
                    };

                    if (itemNFCe.vBC_PISST != null && itemNFCe.pPISST != null)
                    {
                        pisST.vBC = _transform.FormataValor(itemNFCe.vBC_PISST, 2);
                        pisST.pPIS = _transform.FormataValor(itemNFCe.pPISST, 4);
                    }
                    else if (itemNFCe.qBCProdPISST != null && itemNFCe.vAliqProdPISST != null)
                    {
                        pisST.qBCProd = _transform.FormataValor(itemNFCe.qBCProdPISST, 4);
                        pisST.vAliqProd = _transform.FormataValor(itemNFCe.vAliqProdPISST, 4);
                    }
                    
                    // indSomaPISST is written as the ToString of its value when it has one, and is
                    // otherwise omitted.
                    pisST.indSomaPISST = itemNFCe.indSomaPISST.HasValue ? itemNFCe.indSomaPISST.ToString() : null;

                    pisSTTag = _transform.SerializeEntity(pisST);
                }

                XElement cofinsTag = null;

                // COFINS follows the PIS block, using CST_COF and the COFINS fields, with the same
                // padding and parsing rules.
                if (!string.IsNullOrWhiteSpace(itemNFCe.CST_COF))
                {
                    var cst = (CSTCOFINS)Enum.Parse(typeof(CSTCOFINS), itemNFCe.CST_COF.PadLeft(2, '0'));

                    var cofin = new COFINS();
                    var cofinAliq = new COFINSAliq();
                    var cofinQtde = new COFINSQtde();
                    var cofinNT = new COFINSNT();
                    var cofinOutr = new COFINSOutr();

                    switch (cst)
                    {
                        case CSTCOFINS.AliquotaBasica:
                        case CSTCOFINS.OperacaoTributavelComAliquotaDiferenciada:

                            cofinAliq.CST = itemNFCe.CST_COF.PadLeft(2, '0');
                            cofinAliq.vBC = _transform.FormataValor(itemNFCe.vBC_COF, 2);
                            cofinAliq.pCOFINS = _transform.FormataValor(itemNFCe.pCOFINS, 4);
                            cofinAliq.vCOFINS = _transform.FormataValor(itemNFCe.vCOFINS, 2);
                            cofin.COFINSAliq = cofinAliq;

                            break;

                        case CSTCOFINS.QuantidadeBase:

                            cofinQtde.CST = itemNFCe.CST_COF.PadLeft(2, '0');
                            cofinQtde.qBCProd = _transform.FormataValor(itemNFCe.qBCProd_COF, 4);
                            cofinQtde.vAliqProd = _transform.FormataValor(itemNFCe.vAliqProd_COF, 2);
                            cofinQtde.vCOFINS = _transform.FormataValor(itemNFCe.vCOFINS, 2);
                            cofin.COFINSQtde = cofinQtde;

                            break;

                        case CSTCOFINS.OperacaoAliquotaZero:
                        case CSTCOFINS.OperacaoIsenta:
                        case CSTCOFINS.OperacaoSemIncidencia:
                        case CSTCOFINS.OperacaoSuspensivaImunidadeOUIsencao:
                        case CSTCOFINS.OperacaoSuspensivaObrigacaoLegal:
                        case CSTCOFINS.OperacaoSuspensivaDecisaoJudicial:

                            cofinNT.CST = itemNFCe.CST_COF.PadLeft(2, '0');
                            cofin.COFINSNT = cofinNT;

                            break;

                        default:
                            // The accepted ranges are the same as for PIS, but here a code outside
                            // them does not throw: cofin is still serialized with no subgroup set.
                            var codigoCofins = (int)cst;
                            var isOutrasOperacoesCofins = (codigoCofins >= 49 && codigoCofins <= 56)
                                || (codigoCofins >= 60 && codigoCofins <= 67)
                                || (codigoCofins >= 70 && codigoCofins <= 75)
                                || codigoCofins == 98
                                || codigoCofins == 99;

                            if (isOutrasOperacoesCofins)
                            {
                                cofinOutr.CST = itemNFCe.CST_COF.PadLeft(2, '0');
                                cofinOutr.vCOFINS = _transform.FormataValor(itemNFCe.vCOFINS, 2);

                                // The value basis is used when both the base and the rate are
                                // present; otherwise the quantity fields are written, even if they
                                // are null.
                                if (itemNFCe.vBC_COF != null && itemNFCe.pCOFINS != null)
                                {
                                    cofinOutr.vBC = _transform.FormataValor(itemNFCe.vBC_COF, 2);
                                    cofinOutr.pCOFINS = _transform.FormataValor(itemNFCe.pCOFINS, 4);
                                }
                                else
                                {
                                    cofinOutr.qBCProd = _transform.FormataValor(itemNFCe.qBCProd_COF, 4);
                                    cofinOutr.vAliqProd = _transform.FormataValor(itemNFCe.vAliqProd_COF, 2);
                                }

                                cofin.COFINSOutr = cofinOutr;
                            }

                            break;
                    }

                    cofinsTag = _transform.SerializeEntity(cofin);
                }

                // COFINS-ST follows PIS-ST. vCOFINS is always written, then the value basis or
                // else the quantity basis, each needing both of its inputs, with the unit rate at
                // 4 decimals.
                if (itemNFCe.COFINSST)
                {
                    var cofinsST = new COFINSST
                    {
                        vCOFINS = _transform.FormataValor(itemNFCe.vCOFINSST, 2)
                    };

                    if (itemNFCe.vBC_COFINSST != null && itemNFCe.pCOFINSST != null)
                    {
                        cofinsST.vBC = _transform.FormataValor(itemNFCe.vBC_COFINSST, 2);
                        cofinsST.pCOFINS = _transform.FormataValor(itemNFCe.pCOFINSST, 4);
                    }
                    else if (itemNFCe.qBCProdCOFINSST != null && itemNFCe.vAliqProdCOFINSST != null)
                    {
                        cofinsST.qBCProd = _transform.FormataValor(itemNFCe.qBCProdCOFINSST, 4);
                        cofinsST.vAliqProd = _transform.FormataValor(itemNFCe.vAliqProdCOFINSST, 4);
                    }
                    
                    // indSomaCOFINSST is written as the ToString of its value when it has one, and
                    // is otherwise omitted.
                    cofinsST.indSomaCOFINSST = itemNFCe.indSomaCOFINSST.HasValue ? itemNFCe.indSomaCOFINSST.ToString() : null;

                    cofinsSTTag = _transform.SerializeEntity(cofinsST);
                }
                
                XElement ufDest = null;

                // The interstate destination group is built only for NFe payloads with vBCUFDest
                // above 0, and the same test is repeated where the group is placed in imposto.
                // Rates here use 2 decimals. vBCFCPUFDest is dropped when it parses to 0, and
                // pFCPUFDest and vFCPUFDest are dropped when they are null.
                if (_payload.IdProduto == TipoProduto.NFe.ToIntValue() && itemNFCe.vBCUFDest > 0)
                {
                    var icmsUfDest = new ICMSUFDest
                    {
                        vBCUFDest = _transform.FormataValor(itemNFCe.vBCUFDest, 2),
                        vBCFCPUFDest = _transform.StrToDouble(itemNFCe.vBCFCPUFDest).CompareTo(0) == 0 ? null : _transform.FormataValor(itemNFCe.vBCFCPUFDest, 2),
                        pFCPUFDest = itemNFCe.pFCPUFDest != null ? _transform.FormataValor(itemNFCe.pFCPUFDest, 2) : null,
                        pICMSUFDest = _transform.FormataValor(itemNFCe.pICMSUFDest, 2),
                        pICMSInter = _transform.FormataValor(itemNFCe.pICMSInter, 2),
                        pICMSInterPart = _transform.FormataValor(itemNFCe.pICMSInterPart, 2),
                        vFCPUFDest = itemNFCe.vFCPUFDest != null ? _transform.FormataValor(itemNFCe.vFCPUFDest, 2) : null,
                        vICMSUFDest = _transform.FormataValor(itemNFCe.vICMSUFDest, 2),
                        vICMSUFRemet = _transform.FormataValor(itemNFCe.vICMSUFRemet, 2),
                    };

                    ufDest = _transform.SerializeEntity(icmsUfDest);
                }

                XElement impostoDevolTag = null;
                // The returned-IPI group needs the item object and both pDevol and vIPIDevol above
                // 0. pDevol 100 with vIPIDevol 0 writes nothing.
                if (itemNFCe.ItemImpostoDevol is not null &&
                    itemNFCe.ItemImpostoDevol.pDevol > 0 &&
                    itemNFCe.ItemImpostoDevol.vIPIDevol > 0)
                {
                    impostoDevolTag = _transform.SerializeEntity(new ImpostoDevol
                    {
                        pDevol = _transform.FormataValor(itemNFCe.ItemImpostoDevol.pDevol, 2),
                        IPI = new IpiImpostoDevol() { vIPIDevol = _transform.FormataValor(itemNFCe.ItemImpostoDevol.vIPIDevol, 2) }
                    });
                }

                // The infAdProd element is always created but is placed in det only when InfAdProd
                // is non-null. An empty string still produces an empty element.
                var infAdProd = new InfAdicProd { InfAdProd = itemNFCe.infAdProd };
                var infAdProdTag = new XElement(CommonConsts.NameSpaceSchemaNFCe + "infAdProd", infAdProd.InfAdProd);

                XElement obsItemTag = null;

                // The observation blocks need UtilizaNT2021_004 and a non-null obsItem. obsItem is
                // created by whichever child comes first, so it exists only when obsCont or
                // obsFisco is present, and it holds obsCont before obsFisco.
                if (_configurationXml.UtilizaNT2021_004 && itemNFCe.obsItem is not null)
                {
                    if (itemNFCe.obsItem.obsCont is not null)
                    {
                        obsItemTag = new XElement(CommonConsts.NameSpaceSchemaNFCe + "obsItem");
                        // The field name goes into an attribute named by _xCampo with no
                        // namespace, while the text goes into a child element named by _xTexto in
                        // the schema namespace.
                        var obsContTag = new XElement(CommonConsts.NameSpaceSchemaNFCe + "obsCont",
                            new XAttribute(_xCampo, itemNFCe.obsItem.obsCont.XCampo),
                            new XElement(CommonConsts.NameSpaceSchemaNFCe + _xTexto, itemNFCe.obsItem.obsCont.XTexto)
                        );
                        obsItemTag.Add(obsContTag);
                    }

                    if (itemNFCe.obsItem.obsFisco is not null)
                    {
                        if (obsItemTag is null)
                            obsItemTag = new XElement(CommonConsts.NameSpaceSchemaNFCe + "obsItem");

                        var obsFiscoTag = new XElement(CommonConsts.NameSpaceSchemaNFCe + "obsFisco",
                            new XAttribute(_xCampo, itemNFCe.obsItem.obsFisco.XCampo),
                            new XElement(CommonConsts.NameSpaceSchemaNFCe + _xTexto, itemNFCe.obsItem.obsFisco.XTexto)
                        );
                        obsItemTag.Add(obsFiscoTag);
                    }
                }

                // When either the partition tag or the ST tag exists, the regular ICMS group is
                // dropped, so the ICMS wrapper holds those tags instead of icmsTag.
                if (icmsSTTag != null || icmsPartTag != null)
                    icmsTag = null;

                // These three helpers take only the item. Their results are placed as returned:
                // the first two at the end of imposto and the last at the end of det.
                var detIsTag = GetDetIs(itemNFCe);
                var detIbsCbsTag = GetDetIbsCbs(itemNFCe);
                var detDFeReferenciadoTag = GetDetDFeReferenciado(itemNFCe);

                XElement vItemTag = null;
                // vItem is written only under UtilizaNT2025_002, and only when its formatted value
                // is not null.
                if (_configurationXml.UtilizaNT2025_002)
                {
                    var vItem = _transform.FormataValor(itemNFCe.vItem, 2);
                    if (vItem is not null)
                    {
                        vItemTag = new XElement(CommonConsts.NameSpaceSchemaNFCe + "vItem", vItem);
                    }
                }

                // On the ICMSSN path, the partition and ST tags fill the two slots before icmsTag;
                // otherwise they fill the two slots after it. For any item, only one of the two
                // pairs can be non-null.
                var icmsFullTag = isCstless40 ? icmsPartTag : null;
                var icmsFullSTTag = isCstless40 ? icmsSTTag : null;

                var icmsTribTag = !isCstless40 ? icmsPartTag : null;
                var icmsTribSTTag = !isCstless40 ? icmsSTTag : null;

                // The children of det are, in order: the prod element, imposto, the returned-IPI
                // group, infAdProd, obsItem, vItem and the referenced-document tag. Inside imposto
                // come vTotTrib, ICMS, ISSQN, IPI, PIS, PIS-ST, COFINS, COFINS-ST, the destination
                // group and the two helper tags. XElement skips null content, so every condition
                // that yields null leaves no element. vTotTrib needs a value above 0, and issqnTag
                // is copied into a new element.
                var detElement = new XElement(CommonConsts.NameSpaceSchemaNFCe + "det",
                    new XAttribute("nItem", item), itemEle,
                    new XElement(CommonConsts.NameSpaceSchemaNFCe + "imposto",

                        itemNFCe.vTotTrib > 0 ? new XElement(CommonConsts.NameSpaceSchemaNFCe + "vTotTrib",
                            _transform.FormataValor(itemNFCe.vTotTrib, 2)) : null,

                        (isIss || icmsPartTag != null || icmsSTTag != null) ? new XElement(CommonConsts.NameSpaceSchemaNFCe + "ICMS",
                            icmsFullTag,
                            icmsFullSTTag,
                            icmsTag,
                            icmsTribTag,
                            icmsTribSTTag) : null,

                            isSubstituicao ? new XElement(issqnTag) : null,

                            _payload.IdProduto == TipoProduto.NFe.ToIntValue() && !string.IsNullOrEmpty(itemNFCe.CST_IPI) ? ipiTag : null,
                            itemNFCe.CST_PIS != null ? pisTag : null,
                            itemNFCe.PISST ? pisSTTag : null,
                            itemNFCe.CST_COF != null ? cofinsTag : null,
                            itemNFCe.COFINSST ? cofinsSTTag : null,
                            _payload.IdProduto == TipoProduto.NFe.ToIntValue() && itemNFCe.vBCUFDest > 0 ? ufDest : null,
                        detIsTag,
                        detIbsCbsTag),

                    impostoDevolTag,
                    infAdProd.InfAdProd != null ? infAdProdTag : null,
                    obsItemTag,
                    vItemTag,
                    detDFeReferenciadoTag);

                // det is attached before item is incremented, so the nItem values run 1, 2, 3
                // without gaps.
                detElementRoot.Add(detElement);

                item++;

            }

            // When there are no items, the returned dets element has no children.
            return detElementRoot;
        }
    
    }
}
