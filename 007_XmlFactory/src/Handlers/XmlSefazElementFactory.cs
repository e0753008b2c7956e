/*
 * Maps NFC-e item and reference payloads into the XML models for SEFAZ (weapons, vehicle, presumed
 * credit, ICMS partition, referenced documents) and turns some of them into XElements. Values are
 * formatted as decimal strings through _transform, which also serializes the models.
 * _configurationXml switches optional groups on. The static helpers handle digit filtering, the
 * CSRT hash, FCP rounding and checks on whether an item carries retained-ICMS data.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using XmlFactory.Models.Autorizacao;
using GCred = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.GCred;
using ICMSPart = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.ICMSPart;
using NFref = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao.NFref;

namespace XmlFactory.Handlers
{
    public sealed partial class XmlSefazElementFactory : XmlSefazElementFactoryBase
    {
        private readonly string _appBuildVersion;
        /// <summary>
        /// Read by GenerateItemICMSPartTag, where UtilizaNT2021_004 decides whether the FCP-ST
        /// fields of the ICMS partition are filled.
        /// </summary>
        private readonly IConfigurationXml _configurationXml;
        private readonly DataEmissor _dataEmissor;
        private readonly DadosNFCe _payload;
        /// <summary>
        /// Formats nullable numbers into fixed-decimal strings and serializes the model objects
        /// into XElements.
        /// </summary>
        private readonly IBelvitiaTransform _transform;
        private const string _xCampo = "xCampo";
        private const string _xTexto = "xTexto";
        /// <summary>
        /// The digit set SomenteNumeros keeps, checked through CaracterNoArray.
        /// </summary>
        private const string NumerosInteiros = "0123456789";
        private const int TpNFSaida = 1;

        /// <summary>
        /// Returns actualValue unchanged when it is exactly 0.01. Otherwise it returns 0 when perc
        /// * vBC / 100 is positive but below 0.01, and null in every other case. For example, vBC
        /// 0.5 and perc 1 give 0.005, so the result is 0, while vBC 10 and perc 2 give 0.2, so the
        /// result is null.
        /// </summary>
        private static double? CalculateFcpValueBelow001(double? vBC, double? perc, double? actualValue)
        {
            const int min = 0;
            double? result = null;
            const double cent = 0.01D;

            // The comparison is exact, so 0.0100001 does not take this early return.
            if (actualValue.HasValue && actualValue.Value.CompareTo(cent) == 0)
            {
                return actualValue;
            }

            if (vBC.HasValue && perc.HasValue && vBC.Value > min && perc.Value > min)
            {
                var calc = perc.Value * vBC.Value / 100;

                if (calc > min && calc < cent)
                {
                    result = min;
                }
            }

            return result;
        }

        /// <summary>
        /// Commas are removed before the search, so a comma itself never matches.
        /// </summary>
        private static bool CaracterNoArray(string sArray, char cChar)
        {
            var aTemp = sArray.Replace(",", string.Empty);
            return aTemp.Contains(cChar);
        }

        /// <summary>
        /// Returns null when either input is blank. Otherwise it hashes the UTF-8 bytes of csrt
        /// followed by chaveNota with SHA-1 and Base64-encodes the 20-byte digest, which gives a
        /// 28-character string.
        /// </summary>
        private static string GenerateHashCsrt(string csrt, string chaveNota)
        {
            if (string.IsNullOrWhiteSpace(csrt) || string.IsNullOrWhiteSpace(chaveNota))
            {
                return null;
            }

            var arrayCsrt = csrt + chaveNota;
            byte[] byteHashCsrt = null;
            using (var s = new SHA1Managed())
            {
                var encoding = new UTF8Encoding();
                var byteArrayCsrt = encoding.GetBytes(arrayCsrt);
                byteHashCsrt = s.ComputeHash(byteArrayCsrt);
            }

            return Convert.ToBase64String(byteHashCsrt);
        }

        /// <summary>
        /// A null ArmaList leaves prod.arma as it was. Any other list replaces prod.arma with a new
        /// list holding one Armamento per entry, so an empty input gives an empty list.
        /// </summary>
        private static void GenerateTagArmamento(IItemNFCe p, Prod prod)
        {
            if (p.ArmaList == null)
            {
                return;
            }

            prod.arma = new List<Armamento>();
            foreach (var arm in p.ArmaList)
            {
                var armamento = new Armamento
                {
                    TipoArma = arm.tpArma.ToString(),
                    NumeroSerie = arm.nSerie,
                    NumeroCano = arm.nCano,
                    Descricao = arm.descr
                };
                prod.arma.Add(armamento);
            }
        }

        /// <summary>
        /// Copies the vehicle data into prod.veicProd. Enum and numeric codes such as tpOp, tpVeic
        /// and lota become strings through ToString.
        /// </summary>
        private static void GenerateTagVeiculoProd(IItemNFCe p, Prod prod)
        {
            if (p.veicProd == null)
            {
                return;
            }

            var veicProd = new veicProd
            {
                tpOp = p.veicProd.tpOp.ToString(),
                chassi = p.veicProd.chassi,
                cCor = p.veicProd.cCor,
                xCor = p.veicProd.xCor,
                pot = p.veicProd.pot,
                cilin = p.veicProd.cilin,
                pesoL = p.veicProd.pesoL,
                pesoB = p.veicProd.pesoB,
                nSerie = p.veicProd.nSerie,
                tpComb = p.veicProd.tpComb,
                nMotor = p.veicProd.nMotor,
                CMT = p.veicProd.CMT,
                dist = p.veicProd.dist,
                anoMod = p.veicProd.anoMod,
                anoFab = p.veicProd.anoFab,
                tpPint = p.veicProd.tpPint,
                tpVeic = p.veicProd.tpVeic.ToString(),
                espVeic = p.veicProd.espVeic.ToString(),
                VIN = p.veicProd.VIN,
                condVeic = p.veicProd.condVeic.ToString(),
                cMod = p.veicProd.cMod.ToString(),
                cCorDENATRAN = p.veicProd.cCorDENATRAN.ToString(),
                lota = p.veicProd.lota.ToString(),
                tpRest = p.veicProd.tpRest.ToString()
            };
            prod.veicProd = veicProd;
        }

        /// <summary>
        /// item is dynamic, so the list properties are resolved at run time. A null list gives a
        /// null Count, and null &gt; 0 is false, so missing lists count as no reference.
        /// </summary>
        private static bool HasAnyReference(NFref nfref, dynamic item)
        {
            return !string.IsNullOrEmpty(nfref.refNFe) || !string.IsNullOrEmpty(nfref.refCTe) || !string.IsNullOrEmpty(nfref.refNFeSig) || item.RefNFList?.Count > 0 || item.RefNFPList?.Count > 0 || item.RefECFList?.Count > 0;
        }

        /// <summary>
        /// Keeps only the characters 0 to 9, so "12.345-6" becomes "123456". svalor must not be
        /// null, because its Length is read directly.
        /// </summary>
        private static string SomenteNumeros(string svalor)
        {
            StringBuilder sb = new StringBuilder();
            char c;
            for (int i = 0; i < svalor.Length; i++)
            {
                c = Convert.ToChar(svalor.Substring(i, 1));
                if (CaracterNoArray(NumerosInteiros, c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each of these groups is true when at least one of its fields is present and greater than
        /// zero.
        /// </summary>
        private static bool ValidGrupo1(IItemNFCe item) => (item.vBCSTRet.HasValue && item.vBCSTRet.Value > 0) || (item.pST.HasValue && item.pST.Value > 0) || (item.vICMSSubstituto.HasValue && item.vICMSSubstituto.Value > 0) || (item.vICMSSTRet.HasValue && item.vICMSSTRet.Value > 0);

        private static bool ValidGrupo2(IItemNFCe item) => (item.vBCFCPSTRet.HasValue && item.vBCFCPSTRet.Value > 0) || (item.pFCPSTRet.HasValue && item.pFCPSTRet.Value > 0) || (item.vFCPSTRet.HasValue && item.vFCPSTRet.Value > 0);

        /// <summary>
        /// Unlike the two groups above, this one only needs a value to be present, so a zero or
        /// negative value still counts.
        /// </summary>
        private static bool ValidGrupo3(IItemNFCe item) => item.pRedBCEfet.HasValue || item.vBCEfet.HasValue || item.pICMSEfet.HasValue || item.vICMSEfet.HasValue;

        /// <summary>
        /// The reference kinds are tried in the order NF, NFP, ECF. A later kind is tried only when
        /// every earlier Try call returned false.
        /// </summary>
        private void AddSpecificReference(XElement nfrefElement, NFref nfref, NFrefPayload item)
        {
            if (TryAddRefNF(nfrefElement, nfref, item.RefNFList))
            {
                return;
            }

            if (TryAddRefNFP(nfrefElement, nfref, item.RefNFPList))
            {
                return;
            }

            TryAddRefECF(nfrefElement, nfref, item.RefECFList);
        }

        /// <summary>
        /// Returns null when the payload has no NFe, CTe or signed NFe key and no NF, NFP or ECF
        /// list entries. Otherwise the returned element is _transform's serialization of nfref
        /// after AddSpecificReference has run with it.
        /// </summary>
        private XElement CreateNFrefElement(NFrefPayload item)
        {
            var nfref = new NFref
            {
                refNFe = item.RefNFe,
                refCTe = item.RefCTe,
                refNFeSig = item.RefNfeSig
            };

            if (!HasAnyReference(nfref, item))
            {
                return null;
            }

            var nfrefElement = new XElement(CommonConsts.NameSpaceSchemaNFCe + "NFref");
            AddSpecificReference(nfrefElement, nfref, item);
            var nfReferenceElement = _transform.SerializeEntity(nfref);
            return nfReferenceElement;
        }

        /// <summary>
        /// Returns an empty list for a null or empty input. Null entries are skipped, and each
        /// remaining entry becomes a GCred with the percentage at 4 decimals and the value at 2.
        /// </summary>
        private List<GCred> GenerateCredPresumido(List<CreditoPresumidoPayload> CreditoPresumidoList)
        {
            var gCredList = new List<GCred>();

            if (CreditoPresumidoList == null)
            {
                return gCredList;
            }

            if (!CreditoPresumidoList.Any())
            {
                return gCredList;
            }

            CreditoPresumidoList.ForEach(creditoPresumido =>
            {
                if (creditoPresumido != null)
                {
                    gCredList.AddNotNull(new GCred
                    {
                        cCredPresumido = _transform.FormataValor(creditoPresumido.cCredPresumido),
                        pCredPresumido = _transform.FormataValor(creditoPresumido.pCredPresumido, 4),
                        vCredPresumido = _transform.FormataValor(creditoPresumido.vCredPresumido, 2)
                    });
                }
            });

            return gCredList;
        }

        /// <summary>
        /// Returns null when the item has no ICMS partition. Monetary amounts are formatted to 2
        /// decimals and rates to 4, through the greater-than-zero formatter.
        /// </summary>
        private XElement GenerateItemICMSPartTag(IItemNFCe itemNFCe)
        {
            if (itemNFCe.ItemICMSPart == null)
            {
                return null;
            }

            var item = itemNFCe.ItemICMSPart;

            var itemICMSPartModel = new ICMSPart
            {
                orig = item.orig,
                CST = item.CST,
                modBC = item.modBC.ToString(),
                vBC = _transform.FormataValorGreaterThanZero(item.vBC, 2),
                pRedBC = _transform.FormataValorGreaterThanZero(item.pRedBC, 4),
                pICMS = _transform.FormataValorGreaterThanZero(item.pICMS, 4),
                vICMS = _transform.FormataValorGreaterThanZero(item.vICMS, 2),
                modBCST = item.modBCST.ToString(),
                pMVAST = _transform.FormataValorGreaterThanZero(item.pMVAST, 4),
                pRedBCST = _transform.FormataValorGreaterThanZero(item.pRedBCST, 4),
                vBCST = _transform.FormataValorGreaterThanZero(item.vBCST, 2),
                pICMSST = _transform.FormataValorGreaterThanZero(item.pICMSST, 4),
                vICMSST = _transform.FormataValorGreaterThanZero(item.vICMSST, 2),
                pBCOp = _transform.FormataValorGreaterThanZero(item.pBCOp, 4),
                UFST = item.UFST
            };

            // Without this flag, vBCFCPST, pFCPST and vFCPST keep their default values in the
            // model before it is serialized.
            if (_configurationXml.UtilizaNT2021_004)
            {
                itemICMSPartModel.vBCFCPST = _transform.FormataValorGreaterThanZero(item.vBCFCPST, 2);
                itemICMSPartModel.pFCPST = _transform.FormataValorGreaterThanZero(item.pFCPST, 4);
                itemICMSPartModel.vFCPST = _transform.FormataValorGreaterThanZero(item.vFCPST, 2);
            }

            XElement elm = _transform.SerializeEntity(itemICMSPartModel);

            return elm;
        }
    }
}
