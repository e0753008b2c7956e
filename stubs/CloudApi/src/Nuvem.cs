// Stands in for the vendor's cloud API and the SEFAZ behind it: the issuers the cloud has
// registered (each with a certificate made here), the documents it authorized, their events and
// the inutilized ranges, all kept in memory. SEFAZ's part of an answer (status, protocol number,
// receipt time) is plain; a fiscal XML built from a JSON payload comes from XmlFactory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Extensions.Configuration;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Agendamento;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using XmlFactory;
using XmlFactory.Handlers;

namespace CloudApi
{
    /// <summary>A document the cloud authorized; the key gives issuer, model, series and number.</summary>
    public sealed class Nota
    {
        public string Chave { get; init; }
        public string Cnpj => Chave.Substring(6, 14);
        public int Modelo => int.Parse(Chave.Substring(20, 2));
        public int Serie => int.Parse(Chave.Substring(22, 3));
        public long Numero => long.Parse(Chave.Substring(25, 9));
        public string Xml { get; init; }
        public string Protocolo { get; init; }
        public string Recebimento { get; init; }
        public string UrlDanfe { get; init; }
        public DateTime Alteracao { get; set; } = DateTime.Now;
        public string XmlCancelamento { get; set; }
        public string ProtocoloCancelamento { get; set; }
        public DadosAgendamentoCancelamento Cancelamento { get; set; }
        public List<string> Eventos { get; } = new();
        public string StatusHubFiscal { get; set; }
        /// <summary>Who keeps it as an incoming NF-e besides its recipient (dest): the issuer of its own entry note.</summary>
        public string RecebidaPor { get; set; }
        public bool Cancelada => XmlCancelamento != null;
    }

    public sealed record Inutilizacao(string Cnpj, int Modelo, int Serie, long Inicio, long Fim, string Xml, string Protocolo, string Recebimento);

    public sealed class Nuvem
    {
        private const string VerAplic = "CloudApi";
        public static readonly XNamespace Ns = CommonConsts.NameSpaceSchemaNFCe;
        private long _protocolos;

        public Nuvem(IEnumerable<DadosEmissor> emissores)
        {
            foreach (var emissor in emissores)
                Registra(emissor);
        }

        /// <summary>
        /// The issuer and what the cloud keeps in its cache for it: the state's QR-code addresses of
        /// NFC-e and NF-e and, when it has one, its CSC token.
        /// </summary>
        public void Registra(DadosEmissor emissor)
        {
            Emissores[emissor.CnpjCpf] = emissor;
            foreach (var produto in new[] { TipoProduto.NFCe, TipoProduto.NFe })
            {
                var config = new WsSefazConfig
                {
                    Produto = produto, SefazActionType = SefazAction.QrCode, UF = emissor.UF, Version = "4.00", Enviroment = (SefazEnvironment)emissor.Ambiente
                };
                Cache.SetAsync(CacheKeyNameBuilder.GenerateWsSefazKey(config), new WsSefazCacheValue
                {
                    UrlDanfe = produto == TipoProduto.NFCe ? emissor.UrlDanfe : "", UrlDanfeVersao = "2", UrlDanfeConsulta = emissor.UrlDanfeConsulta
                });
            }

            if (!string.IsNullOrEmpty(emissor.Token) && int.TryParse(emissor.IdTokenGov, out var idGov))
                Cache.SetAsync(CacheKeyNameBuilder.GenerateTokenKey(emissor.CnpjCpf, emissor.UF), new Token { IdGov = idGov, Valor = emissor.Token });
        }

        public ICache Cache { get; } = new MemoryCache();

        public IConfiguration Configuracao { get; } = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["MinimalSchemaVersionToUse"] = "4.00" }).Build();

        public ConcurrentDictionary<string, DadosEmissor> Emissores { get; } = new();
        public ConcurrentDictionary<string, X509Certificate2> Certificados { get; } = new();
        public ConcurrentDictionary<string, Nota> Notas { get; } = new();
        public List<Inutilizacao> Inutilizacoes { get; } = new();

        public static string Agora() => DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");

        public static RetornoPadrao Recusa(string cStat, string xMotivo, string chave = null) =>
            new() { cStat = cStat, xMotivo = xMotivo, chNFe = chave, dhRetorno = Agora() };

        /// <summary>The cloud's answer for a CNPJ it has not registered.</summary>
        public static RetornoPadrao NaoCadastrado() => (RetornoPadrao)AuthorizationResponse.AsPermissionToAccessDenied().Data;

        /// <summary>SEFAZ's protocol number: kind, state, year and a sequence.</summary>
        public string Protocolo(string cUF) => $"1{cUF}{DateTime.Now:yy}{Interlocked.Increment(ref _protocolos):D10}";

        public IEnumerable<Nota> NotasDe(string cnpj, int modelo) => Notas.Values.Where(n => n.Cnpj == cnpj && n.Modelo == modelo);

        /// <summary>The issuer as the XML handlers take it; null when not registered.</summary>
        public DataEmissor DataEmissor(string cnpj)
        {
            if (cnpj == null || !Emissores.TryGetValue(cnpj, out var e)) return null;
            return new DataEmissor
            {
                Pessoa = new Pessoa
                {
                    CNPJCPF = e.CnpjCpf, RazaoSocialNome = e.RazaoSocial, InscricaoEstadual = e.InscrEstadual, InscricaoMunicipal = e.InscrMunicipal,
                    CNAE = e.CNAE, CodigoRegimeTributario = e.CRT, IdSolucao = 0,
                    Endereco = new Endereco
                    {
                        Logradouro = e.Logradouro, Numero = e.Numero, Complemento = e.Complemento, Bairro = e.Bairro,
                        CodigoMunicipio = e.CodMunicipioIBge ?? 0, Municipio = e.DescMunicipio, UF = e.UF, Cep = e.Cep
                    }
                },
                Produtos = (e.Emissor_Situacao_ProdutosList ?? new())
                    .Select(p => new Produto { Id = p.Produto, TipoAmbiente = e.Ambiente, Inativo = p.Ativo == 0 }).ToList()
            };
        }

        /// <summary>The issuer's certificate: the one uploaded, else a self-signed one made on first use.</summary>
        public Certificado Certificado(string cnpj)
        {
            var certificado = Certificados.GetOrAdd(cnpj, c =>
            {
                using var rsa = RSA.Create(2048);
                var pedido = new CertificateRequest($"CN={Emissores[c].RazaoSocial}:{c}", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                return pedido.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            });
            return new Certificado { Conteudo = certificado.Export(X509ContentType.Pfx, cnpj), Senha = CryptographyHelper.Encrypt(cnpj) };
        }

        /// <summary>
        /// SEFAZ's authorization of a signed NF-e / NFC-e: the XML as sent, in nfeProc with protNFe.
        /// A key already authorized answers the stored note.
        /// </summary>
        public Nota Autoriza(XElement nfe)
        {
            // Every NF-e handed in is authorized with cStat 100 and no signature or schema check,
            // where SEFAZ validates both and rejects a failing note; without a DigestValue, digVal
            // is a SHA-1 of the XML text.
            var chave = nfe.GetChaveNotaFromIdAttribute();
            // A key already held gives back the stored note and its protocol, whereas SEFAZ
            // refuses a repeated key as a duplicate.
            if (Notas.TryGetValue(chave, out var existente)) return existente;

            var recebimento = Agora();
            var protocolo = Protocolo(chave[..2]);
            var digest = nfe.Descendants().FirstOrDefault(e => e.Name.LocalName == "DigestValue")?.Value
                         ?? Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes(nfe.ToString(SaveOptions.DisableFormatting))));
            var versao = nfe.GetFirstElementByName("infNFe")?.Attribute("versao")?.Value ?? "4.00";
            var proc = new XElement(Ns + "nfeProc", new XAttribute("versao", versao), nfe,
                new XElement(Ns + "protNFe", new XAttribute("versao", versao),
                    new XElement(Ns + "infProt",
                        new XElement(Ns + "tpAmb", nfe.GetFirstElementByName("tpAmb")?.Value),
                        new XElement(Ns + "verAplic", VerAplic),
                        new XElement(Ns + "chNFe", chave),
                        new XElement(Ns + "dhRecbto", recebimento),
                        new XElement(Ns + "nProt", protocolo),
                        new XElement(Ns + "digVal", digest),
                        new XElement(Ns + "cStat", "100"),
                        new XElement(Ns + "xMotivo", "Autorizado o uso da NF-e"))));
            return Notas.GetOrAdd(chave, _ => new Nota
            {
                Chave = chave, Xml = proc.ToString(SaveOptions.DisableFormatting), Protocolo = protocolo, Recebimento = recebimento,
                UrlDanfe = nfe.GetFirstElementByName("qrCode")?.Value
            });
        }

        /// <summary>The state SEFAZ gives for a note it holds: authorized (100) or cancelled (101).</summary>
        public static RetornoPadrao Retorno(Nota nota) => new()
        {
            cStat = nota.Cancelada ? "101" : "100",
            xMotivo = nota.Cancelada ? "Cancelamento de NF-e homologado" : "Autorizado o uso da NF-e",
            chNFe = nota.Chave,
            nProt = nota.Protocolo,
            dhRetorno = nota.Recebimento,
            xUrlDanfe = nota.UrlDanfe,
            XmlCompactado = nota.Xml.EncodeToZIP(),
            XmlEventoCompactado = nota.XmlCancelamento?.EncodeToZIP(),
            DataAlteracao = nota.Alteracao
        };

        /// <summary>
        /// An event of the note (cancellation 110111 or another type with its own detail), built
        /// and signed by XmlFactory's event handler for its author (the issuer, or the recipient
        /// given in CNPJDest for the national events, cOrgao 91) and registered by SEFAZ.
        /// </summary>
        public async Task<RetornoPadrao> EventoAsync(Nota nota, int tpEvento, string descricao, DadosCancelamento dados, params XElement[] detalhe)
        {
            var autor = Emissores.ContainsKey(dados.CNPJDest ?? "") ? dados.CNPJDest : nota.Cnpj;
            var handler = new CancelamentoXmlSefazHandler(Cache, new XmlSignatureGenerator(), new CancelamentoKeyGenerator(), Configuracao)
            {
                TipoProdutoEmissao = nota.Modelo == 55 ? TipoProduto.NFe : TipoProduto.NFCe
            };
            dados.ChNFe = nota.Chave;
            dados.TpEvento = tpEvento;
            dados.DhEvento ??= Agora();
            dados.ProtocoloAutorizacao = nota.Protocolo;
            dados.XJust ??= string.Empty;
            var evento = await handler.TransformAsync(dados, DataEmissor(autor));

            var sequencia = nota.Eventos.Count(e => e.Contains($"<tpEvento>{tpEvento}</tpEvento>")) + 1;
            var infEvento = evento.GetFirstElementByName("infEvento");
            if (autor != nota.Cnpj)
                (infEvento.GetFirstElementByName("cOrgao").Value, infEvento.GetFirstElementByName("CNPJ").Value) = ("91", autor);
            if (tpEvento != 110111)
            {
                infEvento.Attribute("Id").Value = $"ID{tpEvento}{nota.Chave}{sequencia:D2}";
                infEvento.GetFirstElementByName("nSeqEvento").Value = sequencia.ToString();
                var det = infEvento.GetFirstElementByName("detEvento");
                det.Elements().Remove();
                det.Add(new XElement(Ns + "descEvento", descricao), detalhe);
            }

            var assinado = await handler.SignAsync(evento, Certificado(autor));
            return RegistraEvento(nota, assinado.Root, descricao);
        }

        /// <summary>SEFAZ's registration of a signed event: procEventoNFe with retEvento 135 and a protocol.</summary>
        public RetornoPadrao RegistraEvento(Nota nota, XElement evento, string descricao)
        {
            // Any event given is registered with 135, with no check of its signature or sequence,
            // while SEFAZ validates the signature and refuses events it does not accept, such as a
            // second cancellation of a cancelled note.
            var infEvento = evento.GetFirstElementByName("infEvento");
            var tpEvento = int.Parse(infEvento.GetFirstElementByName("tpEvento").Value);
            var protocolo = Protocolo(nota.Chave[..2]);
            var registro = Agora();
            var proc = new XElement(Ns + "procEventoNFe", new XAttribute("versao", "1.00"), evento,
                new XElement(Ns + "retEvento", new XAttribute("versao", "1.00"),
                    new XElement(Ns + "infEvento",
                        new XElement(Ns + "tpAmb", infEvento.GetFirstElementByName("tpAmb")?.Value),
                        new XElement(Ns + "verAplic", VerAplic),
                        new XElement(Ns + "cOrgao", infEvento.GetFirstElementByName("cOrgao")?.Value),
                        new XElement(Ns + "cStat", "135"),
                        new XElement(Ns + "xMotivo", "Evento registrado e vinculado a NF-e"),
                        new XElement(Ns + "chNFe", nota.Chave),
                        new XElement(Ns + "tpEvento", tpEvento),
                        new XElement(Ns + "xEvento", descricao),
                        new XElement(Ns + "nSeqEvento", infEvento.GetFirstElementByName("nSeqEvento")?.Value),
                        new XElement(Ns + "dhRegEvento", registro),
                        new XElement(Ns + "nProt", protocolo)))).ToString(SaveOptions.DisableFormatting);
            nota.Eventos.Add(proc);
            nota.Alteracao = DateTime.Now;
            if (tpEvento == 110111)
                (nota.XmlCancelamento, nota.ProtocoloCancelamento) = (proc, protocolo);

            return new RetornoPadrao
            {
                cStat = "135", xMotivo = "Evento registrado e vinculado a NF-e", chNFe = nota.Chave, nProt = protocolo, dhRetorno = registro,
                tpEvento = tpEvento.ToString(), XmlCompactado = nota.Xml.EncodeToZIP(), XmlEventoCompactado = proc.EncodeToZIP(), DataAlteracao = nota.Alteracao
            };
        }

        /// <summary>
        /// SEFAZ's inutilization of a range no note of the series uses, built and signed by
        /// XmlFactory's handler (an NFC-e request, given model 55 for an NF-e).
        /// </summary>
        public async Task<RetornoPadrao> InutilizaAsync(DadosInutilizacao dados, int modelo)
        {
            if (NotasDe(dados.Cnpj, modelo).Any(n => n.Serie == dados.Serie && n.Numero >= dados.NNfIni && n.Numero <= dados.NNfFin))
                return Recusa("241", "Rejeição: Um número da faixa já foi utilizado");

            var handler = new InutilizacaoXmlSefazHandler(Cache, new XmlSignatureGenerator(), new InutilizacaoKeyGenerator(), Configuracao)
            {
                TipoProdutoEmissao = modelo == 55 ? TipoProduto.NFe : TipoProduto.NFCe
            };
            if (dados.Ano == 0) dados.Ano = DateTime.Now.Year;
            dados.Versao ??= "4.00";
            dados.XJust ??= string.Empty;
            var pedido = await handler.TransformAsync(dados, DataEmissor(dados.Cnpj));
            var infInut = pedido.GetFirstElementByName("infInut");
            if (modelo == 55)
            {
                infInut.Elements().First(e => e.Name.LocalName == "mod").Value = "55";
                infInut.Attribute("Id").Value = infInut.Attribute("Id").Value.Remove(20, 2).Insert(20, "55");
            }

            var assinado = await handler.SignAsync(pedido, Certificado(dados.Cnpj));
            var cUF = infInut.Elements().First(e => e.Name.LocalName == "cUF").Value;
            var protocolo = Protocolo(cUF);
            var recebimento = Agora();
            var proc = new XElement(Ns + "procInutNFe", new XAttribute("versao", dados.Versao), assinado.Root,
                new XElement(Ns + "retInutNFe", new XAttribute("versao", dados.Versao),
                    new XElement(Ns + "infInut",
                        new XElement(Ns + "tpAmb", infInut.Elements().First(e => e.Name.LocalName == "tpAmb").Value),
                        new XElement(Ns + "verAplic", VerAplic),
                        new XElement(Ns + "cStat", "102"),
                        new XElement(Ns + "xMotivo", "Inutilizacao de numero homologado"),
                        new XElement(Ns + "cUF", cUF),
                        new XElement(Ns + "ano", dados.Ano % 100),
                        new XElement(Ns + "CNPJ", dados.Cnpj),
                        new XElement(Ns + "mod", modelo),
                        new XElement(Ns + "serie", dados.Serie),
                        new XElement(Ns + "nNFIni", dados.NNfIni),
                        new XElement(Ns + "nNFFin", dados.NNfFin),
                        new XElement(Ns + "dhRecbto", recebimento),
                        new XElement(Ns + "nProt", protocolo)))).ToString(SaveOptions.DisableFormatting);
            lock (Inutilizacoes)
                Inutilizacoes.Add(new Inutilizacao(dados.Cnpj, modelo, dados.Serie, dados.NNfIni, dados.NNfFin, proc, protocolo, recebimento));

            return new RetornoPadrao
            {
                cStat = "102", xMotivo = "Inutilização de número homologado", nProt = protocolo, dhRetorno = recebimento, XmlCompactado = proc.EncodeToZIP()
            };
        }
    }
}
