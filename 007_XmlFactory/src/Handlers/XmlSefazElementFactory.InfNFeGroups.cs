/*
 * Builds the infNFe groups other than the items of an NF-e (model 55) or NFC-e as LINQ to XML
 * elements. Each public Generate method reads the shared _payload, _dataEmissor and
 * _configurationXml, fills a layout model object and passes it to _transform.SerializeEntity. It
 * returns null, or an empty holder element, when the payload has nothing for that group. The
 * private helpers near the end fill prod subgroups or build item tax elements for the item
 * builder. Flags in _configurationXml for NT 2023.004, NT 2024.003 and NT 2025.002 (and its 1.30
 * revision) decide whether the newer fields and groups are filled or left null.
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
using System.Xml.Linq;
using XmlFactory.Models.Autorizacao;
using Cide = XmlFactory.Models.Autorizacao.Cide;
using Comb = XmlFactory.Models.Autorizacao.Comb;
using Sefaz = MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Handlers
{
    /// <summary>
    /// The groups of infNFe around the items (GenerateDetTag): each builder returns its tag in the
    /// NF-e 4.00 layout, in the NFe namespace, or null when the payload has nothing for it. Values
    /// are written through IBelvitiaTransform, with 2 decimals unless the layout asks for more.
    /// </summary>
    public sealed partial class XmlSefazElementFactory
    {
        /// <summary>
        /// Written as the dest name by GenerateDestTag whenever the environment is homologation,
        /// whatever name the payload carries.
        /// </summary>
        private const string TextoHomologacao = "NF-E EMITIDA EM AMBIENTE DE HOMOLOGACAO - SEM VALOR FISCAL";
        /// <summary>
        /// Kept as a string because enderDest takes it as text, while GenerateEmitTag parses it
        /// with int.Parse for its numeric cPais.
        /// </summary>
        private const string CodigoPaisBrasil = "1058";
        /// <summary>
        /// Every element built by hand in this class (infNFe, NFrefs, total, pags, infAdic,
        /// agropecuario and others) is created in this namespace.
        /// </summary>
        private static readonly XNamespace Ns = CommonConsts.NameSpaceSchemaNFCe;

        /// <summary>
        /// Only stores the references and checks none of them. A null argument surfaces later, as a
        /// NullReferenceException in the first builder that dereferences it.
        /// </summary>
        public XmlSefazElementFactory(DadosNFCe payload, DataEmissor dataEmissor, IBelvitiaTransform transform, string appBuildVersion, IConfigurationXml configurationXml)
        {
            _payload = payload;
            _dataEmissor = dataEmissor;
            _transform = transform;
            _appBuildVersion = appBuildVersion;
            _configurationXml = configurationXml;
        }

        /// <summary>
        /// Without a payload only GenerateInfRespTec can be used.
        /// </summary>
        public XmlSefazElementFactory(IBelvitiaTransform transform)
        {
            // _payload, _dataEmissor and _configurationXml stay null here, so any builder that
            // reads them throws. GenerateInfRespTec reads only its arguments and _transform, and
            // GenerateInfNFeTag is static.
            _transform = transform;
        }

        /// <summary>
        /// Decided from the payload's product id, not from the access key, and used only by
        /// GenerateTotalTag for the interstate ICMS totals. GenerateIdeTag takes the model from the
        /// key instead.
        /// </summary>
        private bool IsNFe => _payload.IdProduto == TipoProduto.NFe.ToIntValue();

        /// <summary>
        /// Turns null, empty or whitespace into null, so optional document, CEP and phone fields
        /// are left null instead of blank. This is what lets the CNPJ-or-CPF choices below fall
        /// back to the CPF: Numeros("  ") is null, so the CPF branch is taken.
        /// </summary>
        private static string Numeros(string valor) => string.IsNullOrWhiteSpace(valor) ? null : SomenteNumeros(valor);

        /// <summary>
        /// A null-tolerant wrapper. A null group yields a null XElement, which the XElement
        /// constructor ignores as content, so an absent optional group leaves no trace in its
        /// parent.
        /// </summary>
        private XElement Serialize(object entity) => entity == null ? null : _transform.SerializeEntity(entity);

        /// <summary>
        /// Static, so it needs no payload. The Id is "NFe" followed by the key, for example 47
        /// characters for a 44-digit access key.
        /// </summary>
        public static XElement GenerateInfNFeTag(string keyNF, string versao) =>
            new XElement(Ns + "infNFe", new XAttribute("versao", versao), new XAttribute("Id", "NFe" + keyNF));

        /// <summary>
        /// cUF, mod, tpEmis, cNF and cDV are read back from the access key, so ide always agrees with
        /// the Id of infNFe. The contingency date and reason are written only when tpEmis is not
        /// normal.
        /// </summary>
        public XElement GenerateIdeTag(string keyNF, SefazEnvironment enviromentType)
        {
            // The access key is read by position: characters 0-1 are cUF, 20-21 the model, 34
            // tpEmis, 35-42 cNF and 43 onward cDV. If characters 20-21 are "65", mod is 65 and
            // isNFe is false. A key shorter than 43 characters makes Substring throw, and
            // non-digit characters make byte.Parse throw a FormatException.
            var mod = byte.Parse(keyNF.Substring(20, 2));
            var isNFe = mod == 55;
            var tpEmis = byte.Parse(keyNF.Substring(34, 1));
            // Read once and reused for cMunFGIBS, TpNFDebito, TpNFCredito and the two NT 2025.002
            // subgroups below.
            var utilizaNT2025_002 = _configurationXml.UtilizaNT2025_002;

            // Payload zeros and nulls get defaults. tpNF falls back to TpNFSaida, idDest 0 becomes
            // 1 and finNFe 0 becomes 1. tpImp 0 becomes 1 for model 55 and 4 otherwise, and a null
            // indFinal becomes 0 for model 55 and 1 otherwise. cNF stays a string so its leading
            // zeros survive. cMunFG comes from the issuer's address, not from the payload. procEmi
            // is fixed at 0, and verProc is the build version given to the constructor.
            var ide = new Sefaz.ide
            {
                cUF = byte.Parse(keyNF[..2]),
                cNF = keyNF.Substring(35, 8),
                natOp = _transform.FormataValor(_payload.natOp),
                mod = mod,
                serie = _payload.serie,
                nNF = _payload.nNF,
                dhEmi = _payload.dhEmi,
                dhSaiEnt = isNFe ? _transform.FormataValor(_payload.dhSaiEnt) : null,
                tpNF = _payload.tpNF ?? (byte)TpNFSaida,
                idDest = (byte)(_payload.idDest == 0 ? 1 : _payload.idDest),
                cMunFG = _dataEmissor.Pessoa.Endereco.CodigoMunicipio,
                cMunFGIBS = utilizaNT2025_002 ? _payload.cMunFGIBS : null,
                tpImp = _payload.tpImp != 0 ? _payload.tpImp : (byte)(isNFe ? 1 : 4),
                tpEmis = tpEmis,
                cDV = byte.Parse(keyNF[43..]),
                tpAmb = (byte)enviromentType,
                finNFe = _payload.finNFe == 0 ? (byte)1 : _payload.finNFe,
                TpNFDebito = utilizaNT2025_002 ? _transform.FormataValor(_payload.TpNFDebito) : null,
                TpNFCredito = utilizaNT2025_002 ? _transform.FormataValor(_payload.TpNFCredito) : null,
                indFinal = _payload.indFinal ?? (byte)(isNFe ? 0 : 1),
                indPres = _payload.IndPres,
                indIntermed = _payload.indIntermed?.ToString(),
                procEmi = 0,
                verProc = _appBuildVersion
            };

            // Compares against TipoEmissao.Normal, so any other tpEmis digit in the key, whatever
            // its value, brings in dhCont and xJust from the payload.
            if (tpEmis != (byte)TipoEmissao.Normal)
            {
                ide.dhCont = _payload.dhCont;
                ide.xJust = _transform.FormataValor(_payload.xJust);
            }

            // Needs both the NT 2025.002 flag and a payload group. PRedutor is written with 4
            // decimals, and the other two fields are copied as they are.
            if (utilizaNT2025_002 && _payload.GCompraGov != null)
            {
                ide.GCompraGov = new Sefaz.GCompraGov
                {
                    TpEnteGov = _payload.GCompraGov.TpEnteGov,
                    PRedutor = _transform.FormataValor(_payload.GCompraGov.PRedutor, 4),
                    tpOperGov = _payload.GCompraGov.tpOperGov
                };
            }

            // The lifted comparison is false when gPagAntecipado or refNFe is null, so the group
            // appears only with at least one referenced key. The list itself is reused, not
            // copied.
            if (utilizaNT2025_002 && _payload.gPagAntecipado?.refNFe?.Count > 0)
            {
                ide.gPagAntecipado = new Sefaz.gPagAntecipado { refNFe = _payload.gPagAntecipado.refNFe };
            }

            // The finished ide still lacks NFref. GenerateNFrefTag builds those separately.
            return _transform.SerializeEntity(ide);
        }

        /// <summary>
        /// One NFref per payload entry that references something; the handler moves them into ide.
        /// </summary>
        public XElement GenerateNFrefTag()
        {
            // The holder is always returned, even with no entries, so the result is never null.
            // Each payload entry is turned into an element by CreateNFrefElement and added through
            // AddNotNull.
            var nfRefs = new XElement(Ns + "NFrefs");
            foreach (var item in _payload.NFrefList.EmptyIfNull())
            {
                nfRefs.AddNotNull(CreateNFrefElement(item));
            }

            return nfRefs;
        }

        /// <summary>
        /// The first referenced model 1/1A invoice of the list is set on nfref; nfrefElement is left
        /// as it is, because the caller serializes nfref.
        /// </summary>
        private static bool TryAddRefNF(XElement nfrefElement, Sefaz.NFref nfref, IEnumerable<RefNfPayload> refNFList)
        {
            // Only the first entry of the list is used; any later entries are ignored. A null or
            // empty list returns false and leaves nfref untouched.
            var refNF = refNFList?.FirstOrDefault();
            if (refNF == null)
            {
                return false;
            }

            // CUF is parsed with int.Parse, so a null or non-numeric state code throws instead of
            // returning false.
            nfref.refNF = new Sefaz.refNF { cUF = int.Parse(refNF.CUF), AAMM = refNF.AAMM, CNPJ = refNF.CNPJ, mod = refNF.Mod, serie = refNF.Serie, nNF = refNF.NNF };
            return true;
        }

        /// <summary>
        /// Same first-entry rule as TryAddRefNF, for the producer's invoice. The CNPJ-or-CPF choice
        /// below is driven by the CNPJ field alone.
        /// </summary>
        private static bool TryAddRefNFP(XElement nfrefElement, Sefaz.NFref nfref, IEnumerable<RefNfPPayload> refNFPList)
        {
            var refNFP = refNFPList?.FirstOrDefault();
            if (refNFP == null)
            {
                return false;
            }

            // A producer is identified by CNPJ or CPF, never both.
            nfref.refNFP = new Sefaz.refNFP
            {
                cUF = int.Parse(refNFP.CUF),
                AAMM = refNFP.AAMM,
                CNPJ = string.IsNullOrWhiteSpace(refNFP.CNPJ) ? null : refNFP.CNPJ,
                CPF = string.IsNullOrWhiteSpace(refNFP.CNPJ) ? refNFP.CPF : null,
                IE = refNFP.IE,
                mod = refNFP.Mod,
                serie = refNFP.Serie,
                nNF = refNFP.NF
            };
            return true;
        }

        /// <summary>
        /// Same first-entry rule. The three fields are copied without parsing, so nothing here
        /// throws on bad text.
        /// </summary>
        private static bool TryAddRefECF(XElement nfrefElement, Sefaz.NFref nfref, IEnumerable<RefEcfPayload> refECFList)
        {
            var refECF = refECFList?.FirstOrDefault();
            if (refECF == null)
            {
                return false;
            }

            nfref.refECF = new Sefaz.refECF { mod = refECF.Mod, nECF = refECF.NECF, nCOO = refECF.NCOO };
            return true;
        }

        /// <summary>
        /// The issuer comes from the cached issuer data, not from the payload. IM and CNAE are
        /// written here and taken out again by RemoveTagToISSQN when no item carries ISSQN.
        /// </summary>
        public XElement GenerateEmitTag()
        {
            // Every field of emit comes from the cached issuer data except CRT, where the payload
            // value takes precedence.
            var pessoa = _dataEmissor.Pessoa;
            var endereco = pessoa.Endereco;
            // The document is reduced by Numeros and never left null, so the length test below
            // always runs. More than 11 characters goes to CNPJ, and 11 or fewer to CPF. For
            // example, 14 digits become a CNPJ and 11 digits a CPF.
            var documento = Numeros(pessoa.CNPJCPF) ?? string.Empty;
            // Formatted first because CNAE depends on it: an issuer without a municipal
            // registration gets no CNAE either.
            var inscricaoMunicipal = _transform.FormataValor(pessoa.InscricaoMunicipal);

            // CRT takes the formatted payload value when there is one, otherwise the issuer's
            // CodigoRegimeTributario. byte.Parse throws if the chosen text is not a small number.
            var emit = new Sefaz.emit
            {
                CNPJ = documento.Length > 11 ? documento : null,
                CPF = documento.Length > 11 ? null : documento,
                xNome = _transform.FormataValor(pessoa.RazaoSocialNome),
                xFant = _transform.FormataValor(pessoa.NomeFantasia),
                enderEmit = new Sefaz.enderEmit
                {
                    xLgr = _transform.FormataValor(endereco.Logradouro),
                    nro = _transform.FormataValor(endereco.Numero),
                    xCpl = _transform.FormataValor(endereco.Complemento),
                    xBairro = _transform.FormataValor(endereco.Bairro),
                    cMun = endereco.CodigoMunicipio,
                    xMun = _transform.FormataValor(endereco.Municipio),
                    UF = endereco.UF,
                    CEP = Numeros(endereco.Cep),
                    cPais = int.Parse(CodigoPaisBrasil),
                    xPais = "BRASIL"
                },
                IE = _transform.FormataValor(pessoa.InscricaoEstadual),
                IM = inscricaoMunicipal,
                CNAE = inscricaoMunicipal == null ? null : _transform.FormataValor(pessoa.CNAE),
                CRT = byte.Parse(_transform.FormataValor(_payload.CRT) ?? pessoa.CodigoRegimeTributario.ToString())
            };

            // enderEmit always names Brazil, using the parsed CodigoPaisBrasil and the literal
            // "BRASIL".
            return _transform.SerializeEntity(emit);
        }

        public XElement GenerateTagAvulsa()
        {
            // The whole group depends on the CNPJ: no avulsa data or a blank CNPJ returns null.
            // Both dates, when present, are written as yyyy-MM-dd.
            var dados = _payload.avulsa;
            if (string.IsNullOrWhiteSpace(dados?.CNPJ))
            {
                return null;
            }

            return _transform.SerializeEntity(new avulsa
            {
                Cnpj = dados.CNPJ,
                OrgaoEmitente = _transform.FormataValor(dados.xOrgao),
                Matricula = _transform.FormataValor(dados.matr),
                Agente = _transform.FormataValor(dados.xAgente),
                Fone = Numeros(dados.fone),
                Uf = dados.UF,
                NumeroDocumentoArreecadacaoReceita = _transform.FormataValor(dados.nDAR),
                DataEmissao = dados.dEmi?.ToString("yyyy-MM-dd"),
                ValorDocumentoArreecadacaoReceita = _transform.FormataValor(dados.vDAR),
                ReparticaoFiscalEmitente = _transform.FormataValor(dados.repEmi),
                DataPagamento = dados.dPag?.ToString("yyyy-MM-dd")
            });
        }

        /// <summary>
        /// No consumer document means no dest (an NFC-e to an unidentified consumer). TIPOIDCONS 1 is
        /// a CPF and 2 a CNPJ, anything else a foreign id; without it the length decides. In
        /// homologation the name is replaced by the text the authority requires.
        /// </summary>
        public XElement GenerateDestTag(SefazEnvironment enviromentType)
        {
            // IDCONS goes through FormataValor, and a null result means there is no identified
            // consumer, so no dest element is returned at all.
            var documento = _transform.FormataValor(_payload.IDCONS);
            if (documento == null)
            {
                return null;
            }

            // A missing indIEDest becomes "9". The state registration is sent only with "1", and
            // then as digits only, so any other indicator drops the IE even when the payload has
            // one.
            var indIEDest = _transform.FormataValor(_payload.indIEDest) ?? "9";
            var dest = new dest
            {
                xNome = enviromentType == SefazEnvironment.Homologacao ? TextoHomologacao : _transform.FormataValor(_payload.xNome),
                indIEDest = indIEDest,
                IE = indIEDest == "1" ? Numeros(_payload.IE) : null,
                ISUF = _transform.FormataValor(_payload.ISUF),
                email = _transform.FormataValor(_payload.email)
            };

            // An explicit TIPOIDCONS wins; otherwise the length decides. For example, 14
            // characters give "2" (CNPJ), 11 give "1" (CPF) and 9 give "3". Any type other than
            // "1" or "2", including an explicit unexpected value, ends up in idEstrangeiro.
            var tipo = _payload.TIPOIDCONS ?? (documento.Length == 14 ? "2" : documento.Length == 11 ? "1" : "3");
            switch (tipo)
            {
                case "1":
                    dest.CPF = documento;
                    break;
                case "2":
                    dest.CNPJ = documento;
                    break;
                default:
                    dest.idEstrangeiro = documento;
                    break;
            }

            // The whole address group depends on the street. Without xLgr, the other address
            // fields in the payload are ignored.
            if (!string.IsNullOrWhiteSpace(_payload.xLgr))
            {
                // The country code falls back to CodigoPaisBrasil and the name to "BRASIL". The
                // municipality code is written as the number's text, and the phone and CEP as
                // digits only.
                dest.enderDest = new Sefaz.enderDest
                {
                    xLgr = _transform.FormataValor(_payload.xLgr),
                    nro = _transform.FormataValor(_payload.nro),
                    xCpl = _transform.FormataValor(_payload.xCpl),
                    xBairro = _transform.FormataValor(_payload.xBairro),
                    cMun = _payload.cMun?.ToString(),
                    xMun = _transform.FormataValor(_payload.xMun),
                    UF = _payload.UF,
                    CEP = Numeros(_payload.CEP),
                    cPais = _payload.cPais?.ToString() ?? CodigoPaisBrasil,
                    xPais = _transform.FormataValor(_payload.xPais) ?? "BRASIL",
                    fone = Numeros(_payload.fone)
                };
            }

            return _transform.SerializeEntity(dest);
        }

        public XElement GenerateRetiradaTag()
        {
            // The pickup place exists only with a street. The document is the CNPJ when it has
            // content, otherwise the CPF, and never both.
            if (string.IsNullOrWhiteSpace(_payload.xLgrRetirada))
            {
                return null;
            }

            var cnpj = Numeros(_payload.CNPJRetirada);
            // Unlike GenerateEntregaTag, a missing municipality code is written as 0 here, because
            // this model takes a number rather than text.
            return _transform.SerializeEntity(new Retirada
            {
                Cnpj = cnpj,
                Cpf = cnpj == null ? Numeros(_payload.CPFRetirada) : null,
                Nome = _transform.FormataValor(_payload.xNomeRetirada),
                Logradouro = _transform.FormataValor(_payload.xLgrRetirada),
                Numero = _transform.FormataValor(_payload.nroRetirada),
                Complemento = _transform.FormataValor(_payload.xCplRetirada),
                Bairro = _transform.FormataValor(_payload.xBairroRetirada),
                CodigoMunicipio = _payload.cMunRetirada ?? 0,
                Municipio = _transform.FormataValor(_payload.xMunRetirada),
                Uf = _payload.xUFRetirada,
                Cep = Numeros(_payload.CEPRetirada),
                CodigoPais = _transform.FormataValor(_payload.cPaisRetirada),
                Pais = _transform.FormataValor(_payload.xPaisRetirada),
                Fone = Numeros(_payload.foneRetirada),
                Email = _transform.FormataValor(_payload.EmailRetirada),
                IE = Numeros(_payload.IERetirada)
            });
        }

        public XElement GenerateEntregaTag()
        {
            // Mirrors GenerateRetiradaTag for the delivery place. The municipality code stays null
            // when absent, because this model takes text.
            if (string.IsNullOrWhiteSpace(_payload.xLgrEntrega))
            {
                return null;
            }

            var cnpj = Numeros(_payload.CNPJEntrega);
            return _transform.SerializeEntity(new Sefaz.Entrega
            {
                Cnpj = cnpj,
                Cpf = cnpj == null ? Numeros(_payload.CPFEntrega) : null,
                Nome = _transform.FormataValor(_payload.xNomeEntrega),
                Logradouro = _transform.FormataValor(_payload.xLgrEntrega),
                Numero = _transform.FormataValor(_payload.nroEntrega),
                Complemento = _transform.FormataValor(_payload.xCplEntrega),
                Bairro = _transform.FormataValor(_payload.xBairroEntrega),
                CodigoMunicipio = _payload.cMunEntrega?.ToString(),
                Municipio = _transform.FormataValor(_payload.xMunEntrega),
                Uf = _payload.xUFEntrega,
                Cep = Numeros(_payload.CEPEntrega),
                CodigoPais = _transform.FormataValor(_payload.cPaisEntrega),
                Pais = _transform.FormataValor(_payload.xPaisEntrega),
                Fone = Numeros(_payload.foneEntrega),
                Email = _transform.FormataValor(_payload.EmailEntrega),
                IE = Numeros(_payload.IEEntrega)
            });
        }

        /// <summary>
        /// One autXML per authorized CNPJ or CPF; entries with neither are skipped.
        /// </summary>
        public XElement GenerateAutTag()
        {
            // The holder is returned even when empty. For each entry, a CNPJ with digits wins and
            // the CPF is consulted only without it, so a single entry never carries both.
            var autXmls = new XElement(Ns + "autXMLs");
            foreach (var autXml in _payload.AutXMLList.EmptyIfNull())
            {
                var cnpj = Numeros(autXml.CNPJ);
                var cpf = cnpj == null ? Numeros(autXml.CPF) : null;
                if (cnpj != null || cpf != null)
                {
                    autXmls.Add(_transform.SerializeEntity(new AutoricadasXml { Cnpj = cnpj, Cpf = cpf }));
                }
            }

            return autXmls;
        }

        /// <summary>
        /// ICMSTot always; ISSQNtot when there are services; retTrib when withholdings are sent;
        /// ISTot, IBSCBSTot and vNFTot only under NT 2025.002.
        /// </summary>
        public XElement GenerateTotalTag()
        {
            // The required totals go through FormataValor. vFrete, vSeg and vII are coalesced to 0
            // first, so a null amount is formatted as zero. Optional amounts go through
            // FormataValorGreaterThanZero with explicit decimals. The three interstate destination
            // totals are filled only when IsNFe holds.
            var icmsTot = new Sefaz.ICMSTot
            {
                vBC = _transform.FormataValor(_payload.vBC),
                vICMS = _transform.FormataValor(_payload.vICMS),
                vICMSDeson = _transform.FormataValor(_payload.vICMSDeson),
                vFCPUFDest = IsNFe ? _transform.FormataValorGreaterThanZero(_payload.vFCPUFDest, 2) : null,
                vICMSUFDest = IsNFe ? _transform.FormataValorGreaterThanZero(_payload.vICMSUFDest, 2) : null,
                vICMSUFRemet = IsNFe ? _transform.FormataValorGreaterThanZero(_payload.vICMSUFRemet, 2) : null,
                vFCP = _transform.FormataValor(_payload.vFCP),
                vBCST = _transform.FormataValor(_payload.vBCST),
                vST = _transform.FormataValor(_payload.vST),
                vFCPST = _transform.FormataValor(_payload.vFCPST),
                vFCPSTRet = _transform.FormataValor(_payload.vFCPSTRet),
                qBCMono = _transform.FormataValorGreaterThanZero(_payload.qBCMono, 2),
                vICMSMono = _transform.FormataValorGreaterThanZero(_payload.vICMSMono, 2),
                qBCMonoReten = _transform.FormataValorGreaterThanZero(_payload.qBCMonoReten, 2),
                vICMSMonoReten = _transform.FormataValorGreaterThanZero(_payload.vICMSMonoReten, 2),
                qBCMonoRet = _transform.FormataValorGreaterThanZero(_payload.qBCMonoRet, 2),
                vICMSMonoRet = _transform.FormataValorGreaterThanZero(_payload.vICMSMonoRet, 2),
                vProd = _transform.FormataValor(_payload.vProd),
                vFrete = _transform.FormataValor(_payload.vFrete ?? 0),
                vSeg = _transform.FormataValor(_payload.vSeg ?? 0),
                vDesc = _transform.FormataValor(_payload.vDesc),
                vII = _transform.FormataValor(_payload.vII ?? 0),
                vIPI = _transform.FormataValor(_payload.vIPI),
                vIPIDevol = _transform.FormataValor(_payload.vIPIDevol),
                vPIS = _transform.FormataValor(_payload.vPIS),
                vCOFINS = _transform.FormataValor(_payload.vCOFINS),
                vOutro = _transform.FormataValor(_payload.vOutro),
                vNF = _transform.FormataValor(_payload.vNF),
                vTotTrib = _transform.FormataValorGreaterThanZero(_payload.vTotTrib, 2)
            };

            // The service totals depend on vServ; a null vServ makes the lifted comparison false.
            Sefaz.ISSQNTot issqnTot = null;
            if (_payload.vServ > 0)
            {
                issqnTot = new Sefaz.ISSQNTot
                {
                    vServ = _transform.FormataValor(_payload.vServ),
                    vBC = _transform.FormataValorGreaterThanZero(_payload.vBCServ, 2),
                    vISS = _transform.FormataValorGreaterThanZero(_payload.vISS, 2),
                    vPIS = _transform.FormataValorGreaterThanZero(_payload.vPISServ, 2),
                    vCOFINS = _transform.FormataValorGreaterThanZero(_payload.vCOFINSServ, 2),
                    dCompet = _transform.FormataValor(_payload.dCompet) ?? _payload.dhEmi?[..10],
                    vDeducao = _transform.FormataValorGreaterThanZero(_payload.vDeducao, 2),
                    vDescIncond = _transform.FormataValorGreaterThanZero(_payload.vDescIncond, 2),
                    vDescCond = _transform.FormataValorGreaterThanZero(_payload.vDescCond, 2),
                    vISSRet = _transform.FormataValorGreaterThanZero(_payload.vISSRet, 2),
                    cRegTrib = _transform.FormataValor(_payload.cRegTrib)
                };
            }

            // Any withholding object produces retTrib, even one whose values are all zero.
            var retencao = _payload.RetencaoTributos;
            var retTrib = retencao == null ? null : new retTrib
            {
                vRetPIS = _transform.FormataValorGreaterThanZero(retencao.vRetPIS, 2),
                vRetCOFINS = _transform.FormataValorGreaterThanZero(retencao.vRetCOFINS, 2),
                vRetCSLL = _transform.FormataValorGreaterThanZero(retencao.vRetCSLL, 2),
                vBCIRRF = _transform.FormataValorGreaterThanZero(retencao.vBCIRRF, 2),
                vIRRF = _transform.FormataValorGreaterThanZero(retencao.vIRRF, 2),
                vBCRetPrev = _transform.FormataValorGreaterThanZero(retencao.vBCRetPrev, 2),
                vRetPrev = _transform.FormataValorGreaterThanZero(retencao.vRetPrev, 2)
            };

            // ISTot, IBSCBSTot and vNFTot are built only under the NT 2025.002 flag. vNFTot is a
            // single value, so it is built directly as an element rather than serialized from a
            // model.
            var utilizaNT2025_002 = _configurationXml.UtilizaNT2025_002;
            var isTot = utilizaNT2025_002 && _payload.ISTot != null ? new Sefaz.ISTot { vIS = _transform.FormataValor(_payload.ISTot.vIS) } : null;
            var ibsCbsTot = utilizaNT2025_002 ? GetIbsCbsTot(_payload.IBSCBSTot) : null;
            var vNFTot = utilizaNT2025_002 && _payload.VNFTot.HasValue ? new XElement(Ns + "vNFTot", _transform.FormataValor(_payload.VNFTot)) : null;

            // Children are added in layout order. Missing groups are null, and XElement skips null
            // content, so they leave no element. The total element itself is always returned.
            return new XElement(Ns + "total",
                Serialize(icmsTot),
                Serialize(issqnTot),
                Serialize(retTrib),
                Serialize(isTot),
                Serialize(ibsCbsTot),
                vNFTot);
        }

        /// <summary>
        /// Each of gIBS, gCBS and gMono, and the UF and municipal parts inside gIBS, is built only
        /// when the payload has it. vBCIBSCBS is always written once the total exists.
        /// </summary>
        private Sefaz.IBSCBSTot GetIbsCbsTot(IBSCBSTot total)
        {
            if (total == null)
            {
                return null;
            }

            var gIbs = total.GIBS;
            var gCbs = total.GCBS;
            var gMono = total.GMono;
            return new Sefaz.IBSCBSTot
            {
                vBCIBSCBS = _transform.FormataValor(total.vBCIBSCBS),
                gIBS = gIbs == null ? null : new Sefaz.gIBS
                {
                    gIBSUF = gIbs.GIBSUF == null ? null : new Sefaz.gIBSUFTot { vDif = _transform.FormataValor(gIbs.GIBSUF.vDif), vDevTrib = _transform.FormataValor(gIbs.GIBSUF.vDevTrib), vIBSUF = _transform.FormataValor(gIbs.GIBSUF.vIBSUF) },
                    gIBSMun = gIbs.GIBSMun == null ? null : new Sefaz.gIBSMunTot { vDif = _transform.FormataValor(gIbs.GIBSMun.vDif), vDevTrib = _transform.FormataValor(gIbs.GIBSMun.vDevTrib), vIBSMun = _transform.FormataValor(gIbs.GIBSMun.vIBSMun) },
                    vIBS = _transform.FormataValor(gIbs.vIBS),
                    vCredPres = _transform.FormataValor(gIbs.vCredPres),
                    vCredPresCondSus = _transform.FormataValor(gIbs.vCredPresCondSus)
                },
                gCBS = gCbs == null ? null : new Sefaz.gCBSTot
                {
                    vDif = _transform.FormataValor(gCbs.vDif),
                    vDevTrib = _transform.FormataValor(gCbs.vDevTrib),
                    vCBS = _transform.FormataValor(gCbs.vCBS),
                    vCredPres = _transform.FormataValor(gCbs.vCredPres),
                    vCredPresCondSus = _transform.FormataValor(gCbs.vCredPresCondSus)
                },
                gMono = gMono == null ? null : new Sefaz.gMono
                {
                    vIBSMono = _transform.FormataValor(gMono.vIBSMono),
                    vCBSMono = _transform.FormataValor(gMono.vCBSMono),
                    vIBSMonoReten = _transform.FormataValor(gMono.vIBSMonoReten),
                    vCBSMonoReten = _transform.FormataValor(gMono.vCBSMonoReten),
                    vIBSMonoRet = _transform.FormataValor(gMono.vIBSMonoRet),
                    vCBSMonoRet = _transform.FormataValor(gMono.vCBSMonoRet)
                }
            };
        }

        /// <summary>
        /// modFrete defaults to 9 (no freight). The carrier, its ICMS withholding and the vehicle are
        /// written only when the payload names them.
        /// </summary>
        public XElement GenerateTranspTag()
        {
            // The payload's modFrete is formatted as text; a null result is replaced by "9".
            var transp = new Transp
            {
                modFrete = _transform.FormataValor(_payload.modFrete) ?? "9",
                vagao = _transform.FormataValor(_payload.vagao_Transporta),
                balsa = _transform.FormataValor(_payload.balsa_Transporta)
            };

            // The carrier group needs at least a CNPJ, a CPF or a name. The CPF is read only when
            // there is no CNPJ, so the two never appear together.
            var cnpjTransporta = Numeros(_payload.CNPJ_Transporta);
            var cpfTransporta = cnpjTransporta == null ? Numeros(_payload.CPF_Transporta) : null;
            var nomeTransporta = _transform.FormataValor(_payload.xNome_Transporta);
            if (cnpjTransporta != null || cpfTransporta != null || nomeTransporta != null)
            {
                transp.transporta = new Transporta
                {
                    CNPJ = cnpjTransporta,
                    CPF = cpfTransporta,
                    xNome = nomeTransporta,
                    IE = _transform.FormataValor(_payload.IE_Transporta),
                    xEnder = _transform.FormataValor(_payload.xEnder_Transporta),
                    xMun = _transform.FormataValor(_payload.xMun_Transporta),
                    UF = _transform.FormataValor(_payload.UF_Transporta)
                };
            }

            // The ICMS withholding on transport depends on a positive service value. Its rate
            // keeps 4 decimals and the amounts 2.
            var retTransp = _payload.DadosRetTransp;
            if (retTransp?.VServ > 0)
            {
                transp.retTransp = new RetTransp
                {
                    vServ = _transform.FormataValor(retTransp.VServ),
                    vBCRet = _transform.FormataValor(retTransp.VBCRet),
                    pICMSRet = _transform.FormataValor(retTransp.PICMSRet, 4),
                    vICMSRet = _transform.FormataValor(retTransp.VICMSRet),
                    CFOP = retTransp.CFOP,
                    cMunFG = retTransp.CMunFG
                };
            }

            // The vehicle is written only with a plate, whatever else DadosVeicTransp holds.
            var veicTransp = _payload.DadosVeicTransp;
            if (!string.IsNullOrWhiteSpace(veicTransp?.Placa))
            {
                transp.veicTransp = new VeicTransp { placa = veicTransp.Placa, UF = veicTransp.UF, RNTC = _transform.FormataValor(veicTransp.RNTC) };
            }

            // An empty trailer list becomes null, so the model is given no empty collection.
            var reboques = _payload.ReboqueList.EmptyIfNull()
                .Select(o => new Reboque { placa = o.Placa, UF = o.UF, RNTC = _transform.FormataValor(o.RNTC) })
                .ToList();
            transp.reboque = reboques.Any() ? reboques : null;

            // Each volume maps one to one. Net and gross weights keep 3 decimals. Seals become
            // null when the payload list is null and an empty list when it is empty.
            var volumes = _payload.VolList.EmptyIfNull()
                .Select(o => new Vol
                {
                    qVol = _transform.FormataValor(o.QVol),
                    esp = _transform.FormataValor(o.Esp),
                    marca = _transform.FormataValor(o.Marca),
                    nVol = _transform.FormataValor(o.NVol),
                    pesoL = _transform.FormataValorGreaterThanZero(o.PesoL, 3),
                    pesoB = _transform.FormataValorGreaterThanZero(o.PesoB, 3),
                    lacres = o.LacresList?.Select(l => new Sefaz.Lacres { nLacre = l.NLacre }).ToList()
                })
                .ToList();
            // Same empty-to-null rule as the trailers.
            transp.vol = volumes.Any() ? volumes : null;

            return _transform.SerializeEntity(transp);
        }

        /// <summary>
        /// cobr with the invoice (fat) and its installments (dup); null when there are neither.
        /// </summary>
        public XElement GenerateCobrFatDupTag()
        {
            // An invoice counts as present when it has a number or a positive original value. With
            // no DadosFat, both tests read null and temFatura is false. For example, a fatura with
            // nFat "1" and VOrig 0 still counts.
            var fatura = _payload.DadosFat;
            var temFatura = !string.IsNullOrWhiteSpace(fatura?.NFat) || fatura?.VOrig > 0;
            var duplicatas = _payload.DupList.EmptyIfNull()
                .Select(o => new Sefaz.Dup { nDup = _transform.FormataValor(o.NDup), dVenc = _transform.FormataValor(o.DVenc), vDup = _transform.FormataValor(o.VDup) })
                .ToList();

            // Without an invoice and without installments, cobr is left out completely.
            if (!temFatura && !duplicatas.Any())
            {
                return null;
            }

            // Either part may be null. An invoice with no installments gives cobr with only fat,
            // and installments alone give cobr with only dup.
            var cobranca = new Cobranca
            {
                Fatura = temFatura ? new Sefaz.Fat
                {
                    nFat = _transform.FormataValor(fatura.NFat),
                    vOrig = _transform.FormataValor(fatura.VOrig),
                    vDesc = _transform.FormataValor(fatura.VDesc),
                    vLiq = _transform.FormataValor(fatura.VLiq)
                } : null,
                Duplicata = duplicatas.Any() ? duplicatas : null
            };

            return _transform.SerializeEntity(cobranca);
        }

        /// <summary>
        /// The pag group (one detPag per payment and the change), inside a holder whose children the
        /// handler adds to infNFe. dPag, CNPJPag and UFPag belong to NT 2023.004.
        /// </summary>
        public XElement GenerateCobrTag()
        {
            // Each payment maps to one detPag. tPag is left-padded to two characters, so 1 becomes
            // "01". tBand is written only when positive, so 3 becomes "03" and 0 leaves it null.
            // The NT 2023.004 fields on detPag and card are filled only under that flag.
            var utilizaNT2023_004 = _configurationXml.UtilizaNT2023_004;
            var detPag = _payload.PagNFCeList.EmptyIfNull()
                .Select(o => new Sefaz.DetPag
                {
                    indPag = o.IndPag?.ToString(),
                    tPag = o.TPag.ToString().PadLeft(2, '0'),
                    xPag = _transform.FormataValor(o.XPag),
                    vPag = _transform.FormataValor(o.VPag),
                    dPag = utilizaNT2023_004 ? _transform.FormataValor(o.DPag) : null,
                    CNPJPag = utilizaNT2023_004 ? Numeros(o.CNPJPag) : null,
                    UFPag = utilizaNT2023_004 ? _transform.FormataValor(o.UFPag) : null,
                    card = o.CardNFCeList?.Select(c => new Sefaz.Card
                    {
                        tpIntegra = _transform.FormataValor(c.TpIntegra),
                        CNPJ = Numeros(c.CNPJ),
                        tBand = c.TBand > 0 ? c.TBand.ToString().PadLeft(2, '0') : null,
                        cAut = _transform.FormataValor(c.CAut),
                        CNPJReceb = utilizaNT2023_004 ? Numeros(c.CNPJReceb) : null,
                        idTermPag = utilizaNT2023_004 ? _transform.FormataValor(c.IdTermPag) : null
                    }).ToList()
                })
                .ToList();

            // The change (vTroco) is formatted by FormataValorGreaterThanZero with 2 decimals;
            // detPag may be an empty list when the payload has no payments.
            var pag = new Sefaz.Pag400
            {
                detPag = detPag,
                vTroco = _transform.FormataValorGreaterThanZero(_payload.vTroco, 2)
            };

            // Unlike the other builders, this one wraps the result in a pags holder. It is
            // returned even when there are no payments.
            return new XElement(Ns + "pags", _transform.SerializeEntity(pag));
        }

        public XElement GenerateinfIntermedTag()
        {
            // The intermediary group depends on a CNPJ; idCadIntTran is copied as it is.
            var intermediador = _payload.infIntermed;
            if (string.IsNullOrWhiteSpace(intermediador?.CNPJ))
            {
                return null;
            }

            return _transform.SerializeEntity(new Sefaz.infIntermed { CNPJ = Numeros(intermediador.CNPJ), idCadIntTran = intermediador.idCadIntTran });
        }

        /// <summary>
        /// Notes for the tax authority and the taxpayer, free fields and referenced processes; null
        /// when the payload has none of them.
        /// </summary>
        public XElement GenerateInfAdicTag()
        {
            // The two note texts are trimmed, and blank notes are dropped. Each free field becomes
            // an element with the _xCampo attribute and an Ns + _xTexto child. Processes go
            // through Serialize.
            var infAdic = new XElement(Ns + "infAdic",
                string.IsNullOrWhiteSpace(_payload.infAdFisco) ? null : new XElement(Ns + "infAdFisco", _payload.infAdFisco.Trim()),
                string.IsNullOrWhiteSpace(_payload.infCpl) ? null : new XElement(Ns + "infCpl", _payload.infCpl.Trim()),
                _payload.ObsContList.EmptyIfNull().Select(o => new XElement(Ns + "obsCont", new XAttribute(_xCampo, o.XCampo), new XElement(Ns + _xTexto, o.XTexto))),
                _payload.ObsFiscoList.EmptyIfNull().Select(o => new XElement(Ns + "obsFisco", new XAttribute(_xCampo, o.XCampo), new XElement(Ns + _xTexto, o.XTexto))),
                _payload.ProcRefList.EmptyIfNull().Select(o => Serialize(new Sefaz.ProcRef { nProc = o.NProc, indProc = o.IndProc, tpAto = _transform.FormataValor(o.TpAto) })));

            // HasElements is false when none of the five sources added a child, and then null is
            // returned instead of an empty infAdic.
            return infAdic.HasElements ? infAdic : null;
        }

        public XElement GenerateExportaTag()
        {
            // The export group depends on the state of departure; the two place names are
            // optional.
            var exporta = _payload.exporta;
            if (string.IsNullOrWhiteSpace(exporta?.UFSaidaPais))
            {
                return null;
            }

            return _transform.SerializeEntity(new Sefaz.exporta
            {
                UFSaidaPais = exporta.UFSaidaPais,
                xLocExporta = _transform.FormataValor(exporta.xLocExporta),
                xLocDespacho = _transform.FormataValor(exporta.xLocDespacho)
            });
        }

        public XElement GenerateCompraTag()
        {
            var dados = _payload.compra;
            // Each of the three fields is formatted first, so fields that format to null count as
            // absent. The group is written only when at least one remains.
            var xNEmp = _transform.FormataValor(dados?.xNEmp);
            var xPed = _transform.FormataValor(dados?.xPed);
            var xCont = _transform.FormataValor(dados?.xCont);
            if (xNEmp == null && xPed == null && xCont == null)
            {
                return null;
            }

            return _transform.SerializeEntity(new compra { xNEmp = xNEmp, xPed = xPed, xCont = xCont });
        }

        /// <summary>
        /// The software's technical responsible, from the solution in the cache; null without one.
        /// idCSRT and hashCSRT go only when the solution has a CSRT for the issuer's state.
        /// </summary>
        public XElement GenerateInfRespTec(SolucaoCacheValue solucao, string chaveNota, string siglaUF)
        {
            // Without a solution or a technical responsible, nothing is written. This is the one
            // builder that works with the transform-only constructor.
            var responsavel = solucao?.ResponsavelTecnico;
            if (responsavel == null)
            {
                return null;
            }

            // The CSRT is chosen by the issuer state, compared without regard to case. Only the
            // first match is used. GenerateHashCsrt receives null when no entry matches.
            var csrt = solucao.CsrtList?.FirstOrDefault(o => string.Equals(o.UF, siglaUF, StringComparison.OrdinalIgnoreCase));
            var hashCsrt = GenerateHashCsrt(csrt?.Csrt, chaveNota);

            // IdCsrt is written only when a hash came back, formatted with two digits, so an id of
            // 1 becomes "01".
            var infRespTec = new Sefaz.InfRespTec
            {
                Cnpj = Numeros(responsavel.CNPJ),
                Contato = _transform.FormataValor(responsavel.Contato),
                Email = _transform.FormataValor(responsavel.Email),
                Fone = Numeros(responsavel.Fone),
                IdCsrt = hashCsrt == null ? null : csrt.IdCsrt.ToString("00"),
                HashCsrt = hashCsrt
            };

            return _transform.SerializeEntity(infRespTec);
        }

        /// <summary>
        /// NT 2024.003: a pesticide prescription (defensivo) or, failing that, the animal/plant
        /// transit guide.
        /// </summary>
        public XElement GenerateAgropecuarioTag()
        {
            // The agricultural group needs both the NT 2024.003 flag and payload data.
            var agropecuario = _payload.Agropecuario;
            if (!_configurationXml.UtilizaNT2024_003 || agropecuario == null)
            {
                return null;
            }

            // A prescription wins over a transit guide. A guide needs TipoGuia above zero, and
            // with neither, grupo stays null and no element is returned.
            object grupo = null;
            if (!string.IsNullOrWhiteSpace(agropecuario.Receituario))
            {
                grupo = new Defensivo { Receituario = agropecuario.Receituario, CpfResponsavelTecnico = Numeros(agropecuario.CpfResponsavelTecnico) };
            }
            else if (agropecuario.TipoGuia > 0)
            {
                grupo = new Sefaz.GuiaTransito
                {
                    TipoGuia = agropecuario.TipoGuia.ToString(),
                    UfGuia = agropecuario.UfGuia,
                    SerieGuia = _transform.FormataValor(agropecuario.SerieGuia),
                    NumeroGuia = agropecuario.NumeroGuia.ToString()
                };
            }

            // The chosen group is serialized inside a hand-built agropecuario element, so the
            // model only describes its content.
            return grupo == null ? null : new XElement(Ns + "agropecuario", _transform.SerializeEntity(grupo));
        }

        /// <summary>
        /// Fills prod.med only for items with an ANVISA code, which is trimmed. Otherwise prod is
        /// left untouched.
        /// </summary>
        private void GenerateTagMedicamentos(IItemNFCe item, Prod prod)
        {
            if (string.IsNullOrWhiteSpace(item.cProdANVISA))
            {
                return;
            }

            prod.med = new Sefaz.Med
            {
                CodigoProdutoANVISA = item.cProdANVISA.Trim(),
                MotivoIsencao = _transform.FormataValor(item.xMotivoIsencao),
                PrecoMaximoConsumidor = _transform.FormataValor(item.vPMC)
            };
        }

        private void GenerateTagDeclaracaoImportacao(IItemNFCe item, Prod prod)
        {
            // Each import declaration maps one to one, with its additions nested under it. vAFRMM
            // and vDescDI go through FormataValorGreaterThanZero.
            var declaracoes = item.DIList.EmptyIfNull()
                .Select(o => new Sefaz.DI
                {
                    nDI = o.nDI,
                    dDI = o.dDI,
                    xLocDesemb = _transform.FormataValor(o.xLocDesemb),
                    UFDesemb = o.UFDesemb,
                    dDesemb = o.dDesemb,
                    tpViaTransp = o.tpViaTransp.ToString(),
                    vAFRMM = _transform.FormataValorGreaterThanZero(o.vAFRMM, 2),
                    tpIntermedio = o.tpIntermedio.ToString(),
                    CNPJ = Numeros(o.CNPJ),
                    CPF = Numeros(o.CPF),
                    UFTerceiro = _transform.FormataValor(o.UFTerceiro),
                    cExportador = _transform.FormataValor(o.cExportador),
                    adi = o.adiList.EmptyIfNull()
                        .Select(a => new Sefaz.adi
                        {
                            nAdicao = a.nAdicao.ToString(),
                            nSeqAdic = a.nSeqAdic.ToString(),
                            cFabricante = a.cFabricante,
                            vDescDI = _transform.FormataValorGreaterThanZero(a.vDescDI, 2),
                            nDraw = a.nDraw?.ToString()
                        })
                        .ToList()
                })
                .ToList();

            // prod.DI is assigned only when there is at least one declaration, so an item without
            // them keeps whatever prod.DI already held.
            if (declaracoes.Any())
            {
                prod.DI = declaracoes;
            }
        }

        /// <summary>
        /// Each export detail maps one to one. The quantity keeps 4 decimals, and prod.detExport is
        /// set only when the list has entries.
        /// </summary>
        private void GenerateTagDetalheExportacao(IItemNFCe item, Prod prod)
        {
            // exportInd (indirect export) only when the export registry or the invoice key is given.
            var exportacoes = item.detExportList.EmptyIfNull()
                .Select(o => new Sefaz.detExport
                {
                    nDraw = _transform.FormataValor(o.nDraw),
                    exportInd = string.IsNullOrWhiteSpace(o.nRE) && string.IsNullOrWhiteSpace(o.chNFe) ? null : new Sefaz.exportInd
                    {
                        nRE = _transform.FormataValor(o.nRE),
                        chNFe = _transform.FormataValor(o.chNFe),
                        qExport = _transform.FormataValor(o.qExport, 4)
                    }
                })
                .ToList();

            if (exportacoes.Any())
            {
                prod.detExport = exportacoes;
            }
        }

        /// <summary>
        /// Fuel group, for items with an ANP product code. CIDE goes when there is CIDE to pay and
        /// the pump meter (encerrante) when the nozzle is given.
        /// </summary>
        private void GenerateTagCombustivel(IItemNFCe item, Prod prod)
        {
            // Items without an ANP code get no fuel group.
            if (string.IsNullOrWhiteSpace(item.cProdANP))
            {
                return;
            }

            // The percentages and temperature keep 4 decimals and vPart keeps 2. They go through
            // FormataValorGreaterThanZero.
            var comb = new Comb
            {
                cProdANP = item.cProdANP.Trim(),
                descANP = _transform.FormataValor(item.descANP),
                pGLP = _transform.FormataValorGreaterThanZero(item.pGLP, 4),
                pGNn = _transform.FormataValorGreaterThanZero(item.pGNn, 4),
                pGNi = _transform.FormataValorGreaterThanZero(item.pGNi, 4),
                vPart = _transform.FormataValorGreaterThanZero(item.vPart, 2),
                CODIF = _transform.FormataValor(item.CODIF),
                qTemp = _transform.FormataValorGreaterThanZero(item.qTemp, 4),
                UFCons = item.UFCons,
                pBio = _transform.FormataValorGreaterThanZero(item.pBio, 4)
            };

            // CIDE needs a positive vCIDE. Its quantity base and rate keep 4 decimals.
            if (item.vCIDE > 0)
            {
                comb.CIDE = new Cide
                {
                    QuantidadeBCProd = _transform.FormataValor(item.qBCProd, 4),
                    ValorAliqProd = _transform.FormataValor(item.vAliqProd, 4),
                    ValorCide = _transform.FormataValor(item.vCIDE)
                };
            }

            // The pump meter needs a nozzle number. The start and end readings keep 3 decimals.
            if (!string.IsNullOrWhiteSpace(item.nBico))
            {
                comb.encerrante = new Sefaz.Encerrante
                {
                    nBico = item.nBico,
                    nBomba = _transform.FormataValor(item.nBomba),
                    nTanque = item.nTanque,
                    vEncIni = _transform.FormataValor(item.vEncIni, 3),
                    vEncFin = _transform.FormataValor(item.vEncFin, 3)
                };
            }

            // Unlike the other lists in this class, origComb is always assigned. It becomes an
            // empty list when the item has no origins.
            comb.origComb = item.OrigCombList.EmptyIfNull()
                .Select(o => new Sefaz.origComb { indImport = o.indImport?.ToString(), cUFOrig = o.cUFOrig?.ToString(), pOrig = _transform.FormataValor(o.pOrig, 4) })
                .ToList();

            prod.comb = comb;
        }

        private void GenerateTagRastro(IItemNFCe item, Prod prod)
        {
            // Each batch maps one to one, with the quantity at 3 decimals. prod.RastroList is
            // replaced only when there is at least one batch.
            var rastros = item.RastroList.EmptyIfNull()
                .Select(o => new Rastro { nLote = o.nLote, qLote = _transform.FormataValor(o.qLote, 3), dFab = o.dFab, dVal = o.dVal, cAgreg = _transform.FormataValor(o.cAgreg) })
                .ToList();

            if (rastros.Any())
            {
                prod.RastroList = rastros;
            }
        }

        /// <summary>
        /// ICMSST: ICMS retained earlier by substitution and passed on to the destination state (CST
        /// 41 or 60); null when the item has no such data.
        /// </summary>
        private XElement GenerateItemICMSSTTag(IItemNFCe itemNFCe)
        {
            // Returns null when the item has no ItemICMSST data.
            var item = itemNFCe.ItemICMSST;
            if (item == null)
            {
                return null;
            }

            // vBCSTDest and vICMSSTDest are coalesced to 0 and always written. The effective-rate
            // and FCP fields go through FormataValorGreaterThanZero, with 4 decimals for rates and
            // 2 for values.
            var icmsSt = new Sefaz.IcmsSt
            {
                Origem = item.orig,
                CST = item.CST,
                vBCSTRet = _transform.FormataValor(item.vBCSTRet),
                AliquotaConsumidorFinal = _transform.FormataValorGreaterThanZero(item.pST, 4),
                ValorIcmsSubstituto = _transform.FormataValorGreaterThanZero(item.vICMSSubstituto, 2),
                vICMSSTRet = _transform.FormataValor(item.vICMSSTRet),
                ValorBaseCalculoFCPSTRetido = _transform.FormataValorGreaterThanZero(item.vBCFCPSTRet, 2),
                PercentualFCPSTRetido = _transform.FormataValorGreaterThanZero(item.pFCPSTRet, 4),
                ValorFCPSTRetido = _transform.FormataValorGreaterThanZero(item.vFCPSTRet, 2),
                vBCSTDest = _transform.FormataValor(item.vBCSTDest ?? 0),
                vICMSSTDest = _transform.FormataValor(item.vICMSSTDest ?? 0),
                PercentualReducaoBaseCalculoEfetivo = _transform.FormataValorGreaterThanZero(item.pRedBCEfet, 4),
                ValorBaseCalculoEfetivo = _transform.FormataValorGreaterThanZero(item.vBCEfet, 2),
                AliquotaIcmsEfetivo = _transform.FormataValorGreaterThanZero(item.pICMSEfet, 4),
                ValorIcmsEfetivo = _transform.FormataValorGreaterThanZero(item.vICMSEfet, 2)
            };

            return _transform.SerializeEntity(icmsSt);
        }

        /// <summary>
        /// Selective tax (IS) of the item, NT 2025.002. The specific rate, with its unit and
        /// quantity, only when there is one.
        /// </summary>
        private XElement GetDetIs(IItemNFCe item)
        {
            // Needs the NT 2025.002 flag and a CST. Without either, no IS element is built.
            var imposto = item.IS;
            if (!_configurationXml.UtilizaNT2025_002 || string.IsNullOrWhiteSpace(imposto?.CSTIS))
            {
                return null;
            }

            // Formatted first because it decides two other fields: without a specific rate, uTrib
            // and qTrib stay null. Base, rate and value are coalesced to 0.
            var pISEspec = _transform.FormataValorGreaterThanZero(imposto.pISEspec, 4);
            return _transform.SerializeEntity(new Sefaz.IS
            {
                CSTIS = imposto.CSTIS,
                cClassTribIS = imposto.cClassTribIS,
                vBCIS = _transform.FormataValor(imposto.vBCIS ?? 0),
                pIS = _transform.FormataValor(imposto.pIS ?? 0, 4),
                pISEspec = pISEspec,
                uTrib = pISEspec == null ? null : imposto.uTrib,
                qTrib = pISEspec == null ? null : _transform.FormataValor(imposto.qTrib, 4),
                vIS = _transform.FormataValor(imposto.vIS ?? 0)
            });
        }

        /// <summary>
        /// IBS/CBS group of the item, NT 2025.002. The single-phase group uses the nested groups of
        /// layout 1.30 and the flat fields of the earlier layout.
        /// </summary>
        private XElement GetDetIbsCbs(IItemNFCe item)
        {
            // Needs the NT 2025.002 flag and a non-blank CST.
            var imposto = item.IBSCBS;
            if (!_configurationXml.UtilizaNT2025_002 || string.IsNullOrWhiteSpace(imposto?.Cst))
            {
                return null;
            }

            // These local helpers turn a null subgroup into null, so the same deferral, refund and
            // rate-reduction rules apply to the UF, municipal and CBS groups alike.
            Sefaz.gDif Dif(GrupoValoresDiferenciados o) => o == null ? null : new Sefaz.gDif { pDif = _transform.FormataValor(o.pDif, 4), vDif = _transform.FormataValor(o.vDif) };
            Sefaz.gDevTrib DevTrib(GrupoInformacoesDevolucaoTributos o) => o == null ? null : new Sefaz.gDevTrib { vDevTrib = _transform.FormataValor(o.vDevTrib) };
            Sefaz.gRed Red(GrupoCamposReducaoAliquota o) => o == null ? null : new Sefaz.gRed { pRedAliq = _transform.FormataValor(o.pRedAliq, 4), pAliqEfet = _transform.FormataValor(o.pAliqEfet, 4) };

            var grupo = imposto.GIBSCBS;
            var ibsCbs = new Sefaz.IBSCBS
            {
                Cst = imposto.Cst.PadLeft(3, '0'),
                cClassTrib = imposto.cClassTrib,
                GIBSCBS = grupo == null ? null : new Sefaz.gIBSCBS
                {
                    VBC = _transform.FormataValor(grupo.VBC),
                    GIBSUF = grupo.GIBSUF == null ? null : new Sefaz.gIBSUF
                    {
                        PIBSUF = _transform.FormataValor(grupo.GIBSUF.PIBSUF ?? 0, 4),
                        gDif = Dif(grupo.GIBSUF.GDif),
                        gDevTrib = DevTrib(grupo.GIBSUF.GDevTrib),
                        gRed = Red(grupo.GIBSUF.GRed),
                        vIBSUF = _transform.FormataValor(grupo.GIBSUF.vIBSUF ?? 0)
                    },
                    GIBSMun = grupo.GIBSMun == null ? null : new Sefaz.gIBSMun
                    {
                        pIBSMun = _transform.FormataValor(grupo.GIBSMun.PIBSMun ?? 0, 4),
                        gDif = Dif(grupo.GIBSMun.GDif),
                        gDevTrib = DevTrib(grupo.GIBSMun.GDevTrib),
                        gRed = Red(grupo.GIBSMun.GRed),
                        vIBSMun = _transform.FormataValor(grupo.GIBSMun.vIBSMun ?? 0)
                    },
                    vIBS = _transform.FormataValor(grupo.VIBS),
                    GCBS = grupo.GCBS == null ? null : new Sefaz.gCBS
                    {
                        pCBS = _transform.FormataValor(grupo.GCBS.PCBS ?? 0, 4),
                        gDif = Dif(grupo.GCBS.GDif),
                        gDevTrib = DevTrib(grupo.GCBS.GDevTrib),
                        gRed = Red(grupo.GCBS.GRed),
                        vCBS = _transform.FormataValor(grupo.GCBS.vCBS ?? 0)
                    },
                    GTribRegular = grupo.GTribRegular == null ? null : new Sefaz.gTribRegular
                    {
                        CSTReg = grupo.GTribRegular.CSTReg,
                        cClassTribReg = grupo.GTribRegular.cClassTribReg,
                        pAliqEfetRegIBSUF = _transform.FormataValor(grupo.GTribRegular.pAliqEfetRegIBSUF, 4),
                        vTribRegIBSUF = _transform.FormataValor(grupo.GTribRegular.vTribRegIBSUF),
                        pAliqEfetRegIBSMun = _transform.FormataValor(grupo.GTribRegular.pAliqEfetRegIBSMun, 4),
                        vTribRegIBSMun = _transform.FormataValor(grupo.GTribRegular.vTribRegIBSMun),
                        pAliqEfetRegCBS = _transform.FormataValor(grupo.GTribRegular.pAliqEfetRegCBS, 4),
                        vTribRegCBS = _transform.FormataValor(grupo.GTribRegular.vTribRegCBS)
                    },
                    GIBSCredPres = grupo.GIBSCredPres == null ? null : new Sefaz.gIBSCredPres
                    {
                        cCredPres = grupo.GIBSCredPres.cCredPres,
                        pCredPres = _transform.FormataValor(grupo.GIBSCredPres.pCredPres, 4),
                        vCredPres = _transform.FormataValor(grupo.GIBSCredPres.vCredPres),
                        vCredPresCondSus = _transform.FormataValor(grupo.GIBSCredPres.vCredPresCondSus)
                    },
                    GCBSCredPres = grupo.GCBSCredPres == null ? null : new Sefaz.gCBSCredPres
                    {
                        cCredPres = grupo.GCBSCredPres.cCredPres,
                        pCredPres = _transform.FormataValor(grupo.GCBSCredPres.pCredPres, 4),
                        vCredPres = _transform.FormataValor(grupo.GCBSCredPres.vCredPres),
                        vCredPresCondSus = _transform.FormataValor(grupo.GCBSCredPres.vCredPresCondSus)
                    },
                    gTribCompraGov = grupo.gTribCompraGov == null ? null : new Sefaz.gTribCompraGov
                    {
                        pAliqIBSUF = _transform.FormataValor(grupo.gTribCompraGov.pAliqIBSUF, 4),
                        vTribIBSUF = _transform.FormataValor(grupo.gTribCompraGov.vTribIBSUF),
                        pAliqIBSMun = _transform.FormataValor(grupo.gTribCompraGov.pAliqIBSMun, 4),
                        vTribIBSMun = _transform.FormataValor(grupo.gTribCompraGov.vTribIBSMun),
                        pAliqCBS = _transform.FormataValor(grupo.gTribCompraGov.pAliqCBS, 4),
                        vTribCBS = _transform.FormataValor(grupo.gTribCompraGov.vTribCBS)
                    }
                },
                GIBSCBSMono = GetIbsCbsMono(imposto.GIBSCBSMono),
                gTransfCred = imposto.gTransfCred == null ? null : new Sefaz.gTransfCred
                {
                    vIBS = _transform.FormataValor(imposto.gTransfCred.vIBS),
                    vCBS = _transform.FormataValor(imposto.gTransfCred.vCBS)
                },
                gCredPresIBSZFM = imposto.gCredPresIBSZFM == null ? null : new Sefaz.gCredPresIBSZFM
                {
                    tpCredPresIBSZFM = imposto.gCredPresIBSZFM.tpCredPresIBSZFM,
                    vCredPresIBSZFM = _transform.FormataValor(imposto.gCredPresIBSZFM.vCredPresIBSZFM)
                }
            };

            return _transform.SerializeEntity(ibsCbs);
        }

        /// <summary>
        /// Returns null when the item has no single-phase group. Otherwise the two item totals are
        /// always written, coalesced to 0.
        /// </summary>
        private Sefaz.gIBSCBSMono GetIbsCbsMono(GrupoIBSCBSMono mono)
        {
            if (mono == null)
            {
                return null;
            }

            var result = new Sefaz.gIBSCBSMono
            {
                vTotIBSMonoItem = _transform.FormataValor(mono.vTotIBSMonoItem ?? 0),
                vTotCBSMonoItem = _transform.FormataValor(mono.vTotCBSMonoItem ?? 0)
            };

            var padrao = mono.gMonoPadrao;
            var reten = mono.gMonoReten;
            var ret = mono.gMonoRet;
            var dif = mono.gMonoDif;
            // Under layout 1.30 the four single-phase parts become nested groups, each null when
            // its payload part is null, and the flat fields are left unset.
            if (_configurationXml.UtilizaNT2025_002_v1_30)
            {
                result.gMonoPadrao = padrao == null ? null : new Sefaz.gMonoPadrao { qBCMono = _transform.FormataValor(padrao.qBCMono, 4), adRemIBS = _transform.FormataValor(padrao.AdRemIBS, 4), adRemCBS = _transform.FormataValor(padrao.AdRemCBS, 4), vIBSMono = _transform.FormataValor(padrao.vIBSMono), vCBSMono = _transform.FormataValor(padrao.vCBSMono) };
                result.gMonoReten = reten == null ? null : new Sefaz.gMonoReten { qBCMonoReten = _transform.FormataValor(reten.qBCMonoReten, 4), adRemIBSReten = _transform.FormataValor(reten.AdRemIBSReten, 4), vIBSMonoReten = _transform.FormataValor(reten.vIBSMonoReten), adRemCBSReten = _transform.FormataValor(reten.AdRemCBSReten, 4), vCBSMonoReten = _transform.FormataValor(reten.vCBSMonoReten) };
                result.gMonoRet = ret == null ? null : new Sefaz.gMonoRet { qBCMonoRet = _transform.FormataValor(ret.QBCMonoRet, 4), adRemIBSRet = _transform.FormataValor(ret.AdRemIBSRet, 4), vIBSMonoRet = _transform.FormataValor(ret.vIBSMonoRet), adRemCBSRet = _transform.FormataValor(ret.AdRemCBSRet, 4), vCBSMonoRet = _transform.FormataValor(ret.vCBSMonoRet) };
                result.gMonoDif = dif == null ? null : new Sefaz.gMonoDif { pDifIBS = _transform.FormataValor(dif.pDifIBS, 4), vIBSMonoDif = _transform.FormataValor(dif.vIBSMonoDif), pDifCBS = _transform.FormataValor(dif.PDifCBS, 4), vCBSMonoDif = _transform.FormataValor(dif.vCBSMonoDif) };
                return result;
            }

            // Without the 1.30 flag, the same values are written as flat fields. A missing payload
            // part makes each of its fields formatted from null.
            result.qBCMono = _transform.FormataValor(padrao?.qBCMono, 4);
            result.adRemIBS = _transform.FormataValor(padrao?.AdRemIBS, 4);
            result.adRemCBS = _transform.FormataValor(padrao?.AdRemCBS, 4);
            result.vIBSMono = _transform.FormataValor(padrao?.vIBSMono);
            result.vCBSMono = _transform.FormataValor(padrao?.vCBSMono);
            result.qBCMonoReten = _transform.FormataValor(reten?.qBCMonoReten, 4);
            result.adRemIBSReten = _transform.FormataValor(reten?.AdRemIBSReten, 4);
            result.vIBSMonoReten = _transform.FormataValor(reten?.vIBSMonoReten);
            result.adRemCBSReten = _transform.FormataValor(reten?.AdRemCBSReten, 4);
            result.vCBSMonoReten = _transform.FormataValor(reten?.vCBSMonoReten);
            result.qBCMonoRet = _transform.FormataValor(ret?.QBCMonoRet, 4);
            result.adRemIBSRet = _transform.FormataValor(ret?.AdRemIBSRet, 4);
            result.vIBSMonoRet = _transform.FormataValor(ret?.vIBSMonoRet);
            result.adRemCBSRet = _transform.FormataValor(ret?.AdRemCBSRet, 4);
            result.vCBSMonoRet = _transform.FormataValor(ret?.vCBSMonoRet);
            result.pDifIBS = _transform.FormataValor(dif?.pDifIBS, 4);
            result.vIBSMonoDif = _transform.FormataValor(dif?.vIBSMonoDif);
            result.pDifCBS = _transform.FormataValor(dif?.PDifCBS, 4);
            result.vCBSMonoDif = _transform.FormataValor(dif?.vCBSMonoDif);
            return result;
        }

        /// <summary>
        /// The document and item an item refers to (NT 2025.002).
        /// </summary>
        private XElement GetDetDFeReferenciado(IItemNFCe item)
        {
            // Needs the NT 2025.002 flag and an access key. The item number is written as the
            // number's text, or null when absent.
            var referenciado = item.DfeReferenciado;
            if (!_configurationXml.UtilizaNT2025_002 || string.IsNullOrWhiteSpace(referenciado?.ChaveAcesso))
            {
                return null;
            }

            return _transform.SerializeEntity(new Sefaz.DFeReferenciado { chaveAcesso = referenciado.ChaveAcesso, nItem = referenciado.nItem?.ToString() });
        }
    }
}
