// Stands in for the cloud's NFC-e API (api/NFCWebApi/*) and its request route for cancelling or
// inutilizing NFC-e numbers (api/MIDWebApi/RecebeNotasProcessoIncompleto), with SEFAZ's answers,
// and for its store of the SAT CF-e the client sends on and of each issuer's SAT status (serial and
// last CF-e number).
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Agendamento;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public sealed partial class CloudApiServer
    {
        /// <summary>CF-e by key: the sale and, once cancelled, the cancellation, both compressed.</summary>
        private readonly ConcurrentDictionary<string, (string Venda, string Cancelamento)> _cfes = new();
        /// <summary>The SAT's serial and last CF-e number by issuer, as the client last reported them.</summary>
        private readonly ConcurrentDictionary<string, (string Serie, long Ultimo)> _statusSat = new();

        private void MapNFCe()
        {
            _app.MapPost("api/NFCWebApi/EnviaNFCeXmlCompactado", async c => await Responde(c, AutorizaXml((await FormularioCompactado<DadosXml>(c)).Xml)));
            foreach (var rota in new[] { "ConsultaNFCeNumero", "ConsultaNFCe", "ConsultaNFCeNumeroGeral", "ConsultaNFCeGeral" })
                Post<DadosConsulta>("api/NFCWebApi/" + rota, d => Task.FromResult<object>(Consulta(d, 65)));
            Post<DadosConsulta>("api/NFCWebApi/ConsultaNFCeCancelada", d => Task.FromResult<object>(
                Procura(d, 65)?.Cancelamento ?? new DadosAgendamentoCancelamento()));
            Post<DadosConsulta>("api/NFCWebApi/GetByStatusAlterado", d => Task.FromResult<object>(StatusAlterado(d, 65)));
            Post<DadosAgendamentoCancelamento>("api/MIDWebApi/RecebeNotasProcessoIncompleto", async d => await CancelaOuInutilizaAsync(d));

            _app.MapPost("api/NFCWebApi/EnviaCFeCompactado", async c =>
            {
                var venda = (await FormularioCompactado<DadosXml>(c)).XmlDistribuicao_SAT;
                _cfes[ChaveCFe(venda)] = (venda, null);
                await Responde(c, Nuvem.Recusa("M0057", "CF-e armazenado na nuvem.", ChaveCFe(venda)));
            });
            _app.MapPost("api/NFCWebApi/CancelaCFeCompactado", async c =>
            {
                var cancelamento = (await FormularioCompactado<DadosXml>(c)).XmlDistribuicao_SAT;
                var chave = XDocument.Parse(cancelamento.DecodeToZIP()).GetFirstElementByName("infCFe").Attribute("chCanc").Value[3..];
                _cfes.AddOrUpdate(chave, _ => (null, cancelamento), (_, cfe) => (cfe.Venda, cancelamento));
                await Responde(c, Nuvem.Recusa("M0058", "Cancelamento do CF-e armazenado na nuvem.", chave));
            });
            Post<DadosConsulta>("api/NFCWebApi/ConsultaCFe", d => Task.FromResult<object>(ConsultaCFe(d)));
            Post<JObject>("api/NFCWebApi/Atualiza_Status_CFe", d =>
            {
                _statusSat[(string)d["CNPJ_Emissor"] ?? ""] = ((string)d["Serie_SAT"], (long)d["Ultimo_CFe"]);
                d["Mensagem_Retorno"] = $"Status do SAT {d["Serie_SAT"]} atualizado: último CF-e {d["Ultimo_CFe"]}.";
                return Task.FromResult<object>(d);
            });
            _app.MapPost("api/NFCWebApi/GuardaNFCeIntegrador", async c => await Responde(c, Guarda((await Formulario(c)).DecodeToZIP())));
        }

        private Task Responde(Microsoft.AspNetCore.Http.HttpContext contexto, object valor) => Json(valor).ExecuteAsync(contexto);

        /// <summary>An NF-e or NFC-e sent as signed XML: the issuer must be registered; another key of a number already authorized is SEFAZ's 539.</summary>
        private RetornoPadrao AutorizaXml(string xml)
        {
            var nfe = XDocument.Parse(xml).Root;
            nfe = nfe.Name.LocalName == "NFe" ? nfe : nfe.GetFirstElementByName("NFe");
            var chave = nfe.GetChaveNotaFromIdAttribute();
            if (!_nuvem.Emissores.ContainsKey(chave.Substring(6, 14)))
                return Nuvem.NaoCadastrado();

            var outra = _nuvem.Notas.Values.FirstOrDefault(n => n.Chave != chave && n.Chave[6..34] == chave[6..34]);
            if (outra != null)
                return Nuvem.Recusa("539", "Rejeição: Duplicidade de NF-e com diferença na Chave de Acesso [chNFe: " + outra.Chave + "]", chave);

            return Nuvem.Retorno(_nuvem.Autoriza(nfe));
        }

        private Nota Procura(DadosConsulta dados, int modelo) =>
            _nuvem.NotasDe(dados.Cnpj, modelo).FirstOrDefault(n => n.Numero == dados.NNF && (dados.Serie == 0 || n.Serie == dados.Serie));

        private RetornoPadrao Consulta(DadosConsulta dados, int modelo)
        {
            var nota = Procura(dados, modelo);
            return nota == null ? RetornoPadrao.AsMotivoNotaNotFound(null) : Nuvem.Retorno(nota);
        }

        /// <summary>The issuer's notes whose state changed after authorization (cancelled) and its inutilized ranges.</summary>
        private List<object> StatusAlterado(DadosConsulta dados, int modelo)
        {
            var lista = _nuvem.NotasDe(dados.Cnpj, modelo).Where(n => n.Cancelada && (dados.Serie == 0 || n.Serie == dados.Serie))
                .Select(n => (object)new { n.Chave, nNF = n.Numero, serie = n.Serie, cStat = "101", nProt = n.ProtocoloCancelamento, DataAlteracao = n.Alteracao })
                .ToList();
            lock (_nuvem.Inutilizacoes)
                lista.AddRange(_nuvem.Inutilizacoes.Where(i => i.Cnpj == dados.Cnpj && i.Modelo == modelo && (dados.Serie == 0 || i.Serie == dados.Serie))
                    .Select(i => new { nNF = i.Inicio, nNF_Fim = i.Fim, serie = i.Serie, cStat = "102", nProt = i.Protocolo }));
            return lista;
        }

        /// <summary>
        /// The client's request for an NFC-e number whose fate it does not know, or for a
        /// cancellation: a note the cloud authorized is cancelled, a number it never saw is inutilized.
        /// </summary>
        private async Task<RetornoPadrao> CancelaOuInutilizaAsync(DadosAgendamentoCancelamento dados)
        {
            if (!_nuvem.Emissores.ContainsKey(dados.Cnpj ?? ""))
                return Nuvem.NaoCadastrado();

            var nota = dados.ChNFe != null
                ? _nuvem.Notas.GetValueOrDefault(dados.ChNFe)
                : _nuvem.NotasDe(dados.Cnpj, 65).FirstOrDefault(n => n.Serie == dados.Serie && n.Numero == dados.nNF && dados.nNF == dados.nNF_Fim);
            if (nota == null && dados.ChNFe != null)
                return Nuvem.Recusa("217", "Rejeição: NF-e não consta na base de dados da SEFAZ", dados.ChNFe);
            if (nota == null)
                return await _nuvem.InutilizaAsync(new DadosInutilizacao
                {
                    Cnpj = dados.Cnpj, Serie = dados.Serie, NNfIni = dados.nNF, NNfFin = dados.nNF_Fim, XJust = dados.XJust
                }, 65);
            if (nota.Cancelada)
                return Nuvem.Retorno(nota);

            nota.Cancelamento = dados;
            return await _nuvem.EventoAsync(nota, 110111, "Cancelamento", new DadosCancelamento { XJust = dados.XJust });
        }

        private static string ChaveCFe(string compactado) =>
            XDocument.Parse(compactado.DecodeToZIP()).GetFirstElementByName("infCFe").Attribute("Id").Value[3..];

        /// <summary>A CF-e by its SAT serial and number: 06000 while in force, 07000 once cancelled.</summary>
        private RetornoPadrao ConsultaCFe(DadosConsulta dados)
        {
            var (chave, cfe) = _cfes.FirstOrDefault(c => c.Key.Length == 44 && c.Key.Substring(6, 14) == dados.Cnpj
                && long.Parse(c.Key.Substring(22, 9)) == dados.SerieSat && long.Parse(c.Key.Substring(31, 6)) == dados.NNF);
            if (chave == null)
                return RetornoPadrao.AsMotivoNotaNotFound(null);
            return cfe.Cancelamento == null
                ? new RetornoPadrao { cStat = "06000", xMotivo = "Emitido com sucesso", chNFe = chave, XmlCompactado = cfe.Venda }
                : new RetornoPadrao { cStat = "07000", xMotivo = "Cancelado com sucesso", chNFe = chave, XmlCompactado = cfe.Cancelamento };
        }

        /// <summary>A document the Integrador already authorized (nfeProc) or cancelled (procEventoNFe), kept as sent.</summary>
        private RetornoPadrao Guarda(string xml)
        {
            var documento = XDocument.Parse(xml);
            var chave = documento.GetFirstElementByName("chNFe")?.Value;
            if (documento.Root.Name.LocalName == "nfeProc" && chave != null)
                _nuvem.Notas.TryAdd(chave, new Nota
                {
                    Chave = chave, Xml = xml, Protocolo = documento.GetFirstElementByName("nProt")?.Value,
                    Recebimento = documento.GetFirstElementByName("dhRecbto")?.Value, UrlDanfe = documento.GetFirstElementByName("qrCode")?.Value
                });
            else if (chave != null && _nuvem.Notas.TryGetValue(chave, out var nota))
                (nota.XmlCancelamento, nota.ProtocoloCancelamento) = (xml, documento.GetLastElementByName("nProt")?.Value);
            else
                return Nuvem.Recusa("M0073", "Dados inválidos: documento não reconhecido");
            return Nuvem.Recusa("M0075", "Documento armazenado na nuvem.", chave);
        }
    }
}
