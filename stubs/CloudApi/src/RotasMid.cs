// Stands in for the cloud's management API (api/MIDWebApi/*), the SAT signature query
// (api/CFeSATWebApi/GetAssinaturaSAT) and the financial reconciliation of NF-e and NFC-e
// (ConciliacaoFinanceira, CancelamentoConciliacaoFinanceira): the queries count and list the
// documents the stand-in keeps; the certificate, the PDV data and the SAT signatures are kept as
// received or made here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public sealed partial class CloudApiServer
    {
        /// <summary>The software house's key that signs the SAT's SignAC; GetChavePublica gives its public part.</summary>
        private readonly RSA _chaveSoftwareHouse = RSA.Create(2048);
        private readonly ConcurrentDictionary<string, string> _assinaturasSat = new();
        private readonly ConcurrentBag<JObject> _recebidos = new();
        /// <summary>The card payments' reconciliations the Integrador's MF-e sent, by the client's synchronization.</summary>
        private readonly ConcurrentBag<JObject> _conciliacoesIntegrador = new();

        private static int Modelo(int idProduto) => idProduto == (int)TipoProduto.NFe ? 55 : 65;

        private static DateTime Data(string texto) => DateTime.Parse(texto, CultureInfo.InvariantCulture);

        private void MapMid()
        {
            _app.MapGet("api/MIDWebApi/GetUltimaNota", (int idProduto, string CNPJ, int serie) =>
            {
                var modelo = Modelo(idProduto);
                var numeros = _nuvem.NotasDe(CNPJ, modelo).Where(n => n.Serie == serie).Select(n => n.Numero);
                lock (_nuvem.Inutilizacoes)
                    numeros = numeros.Concat(_nuvem.Inutilizacoes.Where(i => i.Cnpj == CNPJ && i.Modelo == modelo && i.Serie == serie).Select(i => i.Fim)).ToList();
                return Json(numeros.DefaultIfEmpty(0).Max());
            });
            Post<JObject>("api/MIDWebApi/ConsultaFechamento", d => Task.FromResult<object>(
                Periodo(d, 65).GroupBy(n => n.Serie).Select(g => new
                {
                    CNPJ = (string)d["CNPJ"], Serie = g.Key.ToString(), DataInicial = (string)d["DataInicial"], DataFinal = (string)d["DataFinal"],
                    Autorizadas = g.Count(n => !n.Cancelada), Canceladas = g.Count(n => n.Cancelada), Mensagem = "Ok"
                }).ToList()));
            Post<JObject>("api/MIDWebApi/ConsultaNfSintetico", d => Task.FromResult<object>(Sintetico(d)));
            Post<JObject>("api/MIDWebApi/ConsultaNotasInutilizadasCanceladas", d => Task.FromResult<object>(CanceladasInutilizadas((string)d["cnpj"])));
            Post<JObject>("api/MIDWebApi/ConsultaNotasRange", d => Task.FromResult<object>(Faixas((string)d["cnpj"])));
            Post<JObject>("api/MIDWebApi/GetNotaDetalhes", d => Task.FromResult<object>(NotaDetalhes(d)));
            Post<JObject>("api/MIDWebApi/AgendarDownload", d => Task.FromResult<object>(AgendaDownload(d)));
            _app.MapGet("api/MIDWebApi/ConsultaGTIN", (long GTIN, string CNPJ) => Json(ConsultaGtin(GTIN.ToString())));
            Post<JObject>("api/MIDWebApi/EnviaDadosPdv", d =>
            {
                _recebidos.Add(d);
                return Task.FromResult<object>(new RetornoPadrao { cStat = "M0000", xMotivo = "Dados do PDV recebidos." });
            });
            Post<JArray>("api/MIDWebApi/SincronizaRequisicoesIntegradorMFE", d =>
            {
                foreach (var conciliacao in d.Children<JObject>())
                    _conciliacoesIntegrador.Add(conciliacao);
                return Task.FromResult<object>(true);
            });
            _app.MapPost("api/MIDWebApi/GetRetornoConciliacaoByChaveNota", (string chaveAcesso) => Json(new RetornoPadrao
            {
                cStat = "M0000",
                xMotivo = "Conciliações da nota.",
                RetornoIntegradorList = _conciliacoesIntegrador.Where(c => (string)c["ChaveAcessoNota"] == chaveAcesso)
                    .Select(c => new RetornoIntegrador
                    {
                        IdFila = (long)c["IdFila"], IdPagamento = (long)c["IdPagamento"], IdReferenciaClient = (long)c["IdReferencia"],
                        Retorno = (string)c["RetornoRespostaFiscal"]
                    }).ToList()
            }));
            _app.MapGet("api/MIDWebApi/GetChavePublica", () => Json(Convert.ToBase64String(_chaveSoftwareHouse.ExportRSAPublicKey())));
            _app.MapGet("api/MIDWebApi/GerarAssinaturaSAT", (string cnpj, string cnpjSoftwareHouse) => Json(new
            {
                CnpjCpf = cnpj, CNPJ_Software_House = cnpjSoftwareHouse,
                SignAC = _assinaturasSat.GetOrAdd(cnpj, c => Convert.ToBase64String(
                    _chaveSoftwareHouse.SignData(Encoding.ASCII.GetBytes(cnpjSoftwareHouse + c), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)))
            }));
            // The client puts the JSON of the query right after the route's name.
            _app.MapGet("api/CFeSATWebApi/GetAssinaturaSAT{dados}", (string dados) =>
            {
                var consulta = JObject.Parse(Uri.UnescapeDataString(dados));
                consulta["Assinatura"] = _assinaturasSat.GetValueOrDefault((string)consulta["CNPJ"] ?? "");
                return Json(consulta);
            });
            Post<JObject>("api/MIDWebApi/UploadCertificado", d => Task.FromResult<object>(RecebeCertificado(d)));
            Post<DadosConsulta>("api/MIDWebApi/ValidadeCertificado", d => Task.FromResult<object>(
                _nuvem.Emissores.ContainsKey(d.Cnpj ?? "")
                    ? new RetornoPadrao { cStat = "M0000", xMotivo = "Validade do certificado.", dhRetorno = Validade(d.Cnpj).ToString("yyyy-MM-ddTHH:mm:ss") }
                    : Nuvem.NaoCadastrado()));
            Post<JObject>("api/MIDWebApi/ConsultaDadosCadastrais", d => Task.FromResult<object>(new { RetornoPadrao = Cadastro((string)d["CNPJSolicitante"]) }));

            foreach (var (rota, modelo) in new[] { ("NFCWebApi", 65), ("NFWebApi", 55) })
            {
                Post<JObject>($"api/{rota}/ConciliacaoFinanceira", d => ConciliaAsync(d, modelo, false));
                Post<JObject>($"api/{rota}/CancelamentoConciliacaoFinanceira", d => ConciliaAsync(d, modelo, true));
            }
        }

        private IEnumerable<Nota> Periodo(JObject dados, int modelo)
        {
            var (inicio, fim) = (Data((string)dados["DataInicial"]).Date, Data((string)dados["DataFinal"]).Date.AddDays(1));
            return _nuvem.NotasDe((string)dados["CNPJ"], modelo).Where(n =>
                DateTimeOffset.Parse(n.Recebimento).DateTime is var d && d >= inicio && d < fim && (dados["Serie"] == null || (string)dados["Serie"] == "" || (string)dados["Serie"] == n.Serie.ToString()));
        }

        /// <summary>Per series of the product: authorized, cancelled and inutilized notes of the period and the numbers they span.</summary>
        private List<object> Sintetico(JObject dados)
        {
            var modelo = Modelo((int?)dados["Produto"] ?? 2);
            var notas = Periodo(dados, modelo).ToList();
            List<Inutilizacao> inutilizadas;
            lock (_nuvem.Inutilizacoes)
                inutilizadas = _nuvem.Inutilizacoes.Where(i => i.Cnpj == (string)dados["CNPJ"] && i.Modelo == modelo).ToList();
            return notas.Select(n => n.Serie).Concat(inutilizadas.Select(i => i.Serie)).Distinct().Select(serie =>
            {
                var daSerie = notas.Where(n => n.Serie == serie).ToList();
                var inutilizadasDaSerie = inutilizadas.Where(i => i.Serie == serie).Sum(i => i.Fim - i.Inicio + 1);
                var numeros = daSerie.Select(n => n.Numero).ToList();
                return (object)new
                {
                    CNPJ = (string)dados["CNPJ"], Produto = modelo == 55 ? 1 : 2, Serie = serie.ToString(), DataInicial = (string)dados["DataInicial"], DataFinal = (string)dados["DataFinal"],
                    NfNumeroInicial = numeros.DefaultIfEmpty(0).Min().ToString(), NfNumeroFinal = numeros.DefaultIfEmpty(0).Max().ToString(),
                    Autorizadas = daSerie.Count(n => !n.Cancelada), Canceladas = daSerie.Count(n => n.Cancelada), Inutilizadas = inutilizadasDaSerie,
                    TotalAutorizadas = daSerie.Count, TotalEmitidas = daSerie.Count + inutilizadasDaSerie, Mensagem = "Ok"
                };
            }).ToList();
        }

        private object CanceladasInutilizadas(string cnpj)
        {
            lock (_nuvem.Inutilizacoes)
                return new
                {
                    cnpj,
                    Canceladas = _nuvem.Notas.Values.Where(n => n.Cnpj == cnpj && n.Cancelada)
                        .Select(n => new { chNFe = n.Chave, mod = n.Modelo, serie = n.Serie, nNF = n.Numero, nProt = n.ProtocoloCancelamento }).ToList(),
                    Inutilizadas = _nuvem.Inutilizacoes.Where(i => i.Cnpj == cnpj)
                        .Select(i => new { mod = i.Modelo, serie = i.Serie, nNFIni = i.Inicio, nNFFin = i.Fim, nProt = i.Protocolo }).ToList()
                };
        }

        /// <summary>Per model and series: the first and last number used and how many notes are in each state.</summary>
        private object Faixas(string cnpj) => new
        {
            cnpj,
            Faixas = _nuvem.Notas.Values.Where(n => n.Cnpj == cnpj).GroupBy(n => (n.Modelo, n.Serie)).Select(g => new
            {
                mod = g.Key.Modelo, serie = g.Key.Serie, nNFIni = g.Min(n => n.Numero), nNFFin = g.Max(n => n.Numero),
                Autorizadas = g.Count(n => !n.Cancelada), Canceladas = g.Count(n => n.Cancelada)
            }).ToList()
        };

        /// <summary>The issuer's notes in a compressed header the client opens (an empty xMotivo means success).</summary>
        private RetornoPadrao NotaDetalhes(JObject dados)
        {
            var notas = _nuvem.Notas.Values.Where(n => n.Cnpj == (string)dados["CNPJ"]).OrderBy(n => n.Chave).ToList();
            if (notas.Count == 0)
                return RetornoPadrao.AsMotivoNotaNotFound(null);
            var cabecalho = new JObject
            {
                ["HasErrors"] = false, ["Message"] = $"{notas.Count} nota(s) do emitente.",
                ["Notas"] = JArray.FromObject(notas.Select(n => new { chNFe = n.Chave, nNF = n.Numero, serie = n.Serie, cStat = n.Cancelada ? "101" : "100", n.Protocolo }))
            };
            return new RetornoPadrao { XmlCompactado = cabecalho.ToString().EncodeToZIP() };
        }

        private object AgendaDownload(JObject dados)
        {
            var modelo = Modelo((int?)dados["IdProduto"] ?? 2);
            var quantidade = Periodo(dados, modelo).Count();
            _recebidos.Add(dados);
            dados["Mensagem"] = $"Download agendado: {quantidade} documento(s) serão enviados para {dados["Email"]}.";
            return dados;
        }

        /// <summary>A GTIN with a wrong check digit is refused; a valid one is found among the items the stand-in authorized.</summary>
        private object ConsultaGtin(string gtin)
        {
            var soma = gtin[..^1].Reverse().Select((c, i) => (c - '0') * (i % 2 == 0 ? 3 : 1)).Sum();
            if ((10 - soma % 10) % 10 != gtin[^1] - '0')
                return new { cStat = "9494", xMotivo = "Rejeição: GTIN inválido (dígito verificador)" };
            var produto = _nuvem.Notas.Values.SelectMany(n => XDocument.Parse(n.Xml).Descendants().Where(e => e.Name.LocalName == "prod"))
                .FirstOrDefault(p => p.GetFirstElementByName("cEAN")?.Value == gtin);
            return produto == null
                ? new { cStat = "9492", xMotivo = "GTIN não encontrado no cadastro" }
                : new { cStat = "9490", xMotivo = "Consulta realizada com sucesso: " + produto.GetFirstElementByName("xProd").Value };
        }

        /// <summary>{CNPJ, Certificado (PFX in base64), Senha}: the issuer's certificate from now on.</summary>
        private RetornoPadrao RecebeCertificado(JObject dados)
        {
            var cnpj = (string)dados["CNPJ"];
            if (!_nuvem.Emissores.ContainsKey(cnpj ?? ""))
                return Nuvem.NaoCadastrado();
            try
            {
                var certificado = X509CertificateLoader.LoadPkcs12(Convert.FromBase64String((string)dados["Certificado"]), (string)dados["Senha"], X509KeyStorageFlags.Exportable);
                _nuvem.Certificados[cnpj] = certificado;
                return new RetornoPadrao { cStat = "M0000", xMotivo = "Certificado carregado.", dhRetorno = certificado.NotAfter.ToString("yyyy-MM-ddTHH:mm:ss") };
            }
            catch (Exception e) when (e is CryptographicException or FormatException or ArgumentNullException)
            {
                return Nuvem.Recusa("M0073", "Dados inválidos: certificado ou senha - " + e.Message);
            }
        }

        private DateTime Validade(string cnpj)
        {
            _nuvem.Certificado(cnpj);
            return _nuvem.Certificados[cnpj].NotAfter;
        }

        /// <summary>SEFAZ's cadastral query: 111 with the registered issuer's data, 259 for a CNPJ it does not know.</summary>
        private RetornoPadrao Cadastro(string cnpj)
        {
            if (!_nuvem.Emissores.TryGetValue(cnpj ?? "", out var e))
                return Nuvem.Recusa("259", "Rejeição: CNPJ da consulta não cadastrado como contribuinte na UF");
            return Nuvem.Recusa("111", $"Consulta cadastro com uma ocorrência: {e.RazaoSocial}, IE {e.InscrEstadual}, {e.Logradouro}, {e.Numero} - {e.DescMunicipio}/{e.UF}");
        }

        /// <summary>
        /// The financial reconciliation event (ECONF, 110750) of a note the stand-in holds, or its
        /// cancellation (110751) by the protocol of the reconciliation.
        /// </summary>
        private async Task<object> ConciliaAsync(JObject dados, int modelo, bool cancelamento)
        {
            var chave = (string)dados["ChNFe"] ?? "";
            if (!_nuvem.Notas.TryGetValue(chave, out var nota) || nota.Modelo != modelo)
                return Nuvem.Recusa("217", "Rejeição: NF-e não consta na base de dados da SEFAZ", chave);
            if (cancelamento)
                return await _nuvem.EventoAsync(nota, 110751, "Cancelamento Conciliação Financeira", new DadosCancelamento(),
                    Elemento("verAplic", "CloudApi"), Elemento("nProtEvento", (string)dados["ProtocoloConciliacao"]));

            var pagamentos = (dados["DetPagList"] as JArray ?? new JArray()).Select(p => new XElement(Nuvem.Ns + "detPag",
                Elemento("tPag", ((int)p["tPag"]).ToString("00")), Elemento("vPag", ((decimal)p["vPag"]).ToString("0.00", CultureInfo.InvariantCulture)),
                Elemento("dPag", (string)p["dPag"])));
            return await _nuvem.EventoAsync(nota, 110750, "ECONF", new DadosCancelamento(), pagamentos.Prepend(Elemento("verAplic", "CloudApi")).ToArray());
        }
    }
}
