// Stands in for the cloud's API of incoming NF-e (api/NFEntradaWebApi/*): the NF-e a registered
// issuer receives (sent by it, authorized here with it as recipient, or its own entry note
// authorized through EnviaNFeXmlCompactadoeRecebeNFeEntrada), the recipient's manifestations
// registered by SEFAZ's national environment, the list and the hub status.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public sealed partial class CloudApiServer
    {
        private static readonly Dictionary<int, string> Manifestacoes = new()
        {
            [210200] = "Confirmacao da Operacao", [210210] = "Ciencia da Operacao", [210220] = "Desconhecimento da Operacao", [210240] = "Operacao nao Realizada"
        };

        private void MapNFEntrada()
        {
            Post<DadosXml>("api/nfentradawebapi/recebenfeentrada", d => Task.FromResult<object>(RecebeEntrada(d.Xml)));
            Post<DadosCancelamento>("api/nfentradawebapi/enviamanifestacaonfeentrada", d => ManifestaAsync(d, false));
            Post<DadosCancelamento>("api/nfentradawebapi/enviamanifestacaonfeentradaSemNFe", d => ManifestaAsync(d, true));
            Post<DadosXml>("api/nfentradawebapi/enviamanifestacaonfeentradaxml", d => Task.FromResult<object>(ManifestaXml(d.Xml, false)));
            Post<DadosXml>("api/nfentradawebapi/EnviaManifestacaoNFeEntradaXmlSemNFe", d => Task.FromResult<object>(ManifestaXml(d.Xml, true)));
            Post<JObject>("api/NFEntradaWebApi/ConsultaNFeEntradaLista", d => Task.FromResult<object>(ListaEntradas((string)d["cnpjEmissor"])));
            Post<JObject>("api/NFEntradaWebApi/AlteraNFeEntradaStatusHubFiscal", d =>
            {
                var nota = _nuvem.Notas.GetValueOrDefault((string)d["chNFe"] ?? "");
                if (nota != null) nota.StatusHubFiscal = (string)d["status"];
                d["Alterado"] = nota != null;
                return Task.FromResult<object>(d);
            });
        }

        private static string Destinatario(Nota nota) =>
            nota.Xml == null ? null : XDocument.Parse(nota.Xml).GetFirstElementByName("dest")?.GetFirstElementByName("CNPJ")?.Value;

        /// <summary>An authorized NF-e (nfeProc) the recipient received; kept as sent.</summary>
        private RetornoPadrao RecebeEntrada(string xml)
        {
            var documento = XDocument.Parse(xml);
            var chave = documento.GetChaveNotaFromIdAttribute();
            var protocolo = documento.GetFirstElementByName("nProt")?.Value;
            if (protocolo == null)
                return Nuvem.Recusa("M0073", "Dados inválidos: NF-e sem protocolo de autorização", chave);
            var nota = _nuvem.Notas.GetOrAdd(chave, _ => new Nota
            {
                Chave = chave, Xml = xml, Protocolo = protocolo, Recebimento = documento.GetFirstElementByName("dhRecbto")?.Value
            });
            return Nuvem.Recusa("M0075", "NF-e de entrada armazenada na nuvem.", nota.Chave);
        }

        /// <summary>The recipient's manifestation; without the NF-e (SemNFe) the key alone is enough.</summary>
        private async Task<object> ManifestaAsync(DadosCancelamento dados, bool semNFe)
        {
            if (!Manifestacoes.TryGetValue(dados.TpEvento, out var descricao))
                return Nuvem.Recusa("491", "Rejeição: O tpEvento informado inválido", dados.ChNFe);
            var nota = _nuvem.Notas.GetValueOrDefault(dados.ChNFe ?? "") ?? (semNFe && dados.ChNFe?.Length == 44 ? _nuvem.Notas.GetOrAdd(dados.ChNFe, c => new Nota { Chave = c }) : null);
            if (nota == null)
                return Nuvem.Recusa("217", "Rejeição: NF-e não consta na base de dados da SEFAZ", dados.ChNFe);
            return await _nuvem.EventoAsync(nota, dados.TpEvento, descricao, dados,
                Elemento("xJust", dados.TpEvento == 210240 ? dados.XJust : null));
        }

        /// <summary>A manifestation the recipient already signed: SEFAZ registers it as sent.</summary>
        private RetornoPadrao ManifestaXml(string xml, bool semNFe)
        {
            var evento = XDocument.Parse(xml).Descendants().First(e => e.Name.LocalName == "evento");
            var chave = evento.GetFirstElementByName("chNFe").Value;
            var nota = _nuvem.Notas.GetValueOrDefault(chave) ?? (semNFe ? _nuvem.Notas.GetOrAdd(chave, c => new Nota { Chave = c }) : null);
            if (nota == null)
                return Nuvem.Recusa("217", "Rejeição: NF-e não consta na base de dados da SEFAZ", chave);
            return _nuvem.RegistraEvento(nota, evento, evento.GetFirstElementByName("descEvento")?.Value);
        }

        /// <summary>The NF-e the issuer receives, with the last manifestation of each.</summary>
        private object ListaEntradas(string cnpj)
        {
            var notas = _nuvem.Notas.Values.Where(n => Destinatario(n) == cnpj || n.RecebidaPor == cnpj).OrderBy(n => n.Chave).Select(n =>
            {
                var manifestacao = n.Eventos.Select(e => XDocument.Parse(e).GetFirstElementByName("tpEvento").Value)
                    .LastOrDefault(t => Manifestacoes.ContainsKey(int.Parse(t)));
                return new { chNFe = n.Chave, emitente = n.Cnpj, manifestacao = manifestacao == null ? "Sem manifestação" : Manifestacoes[int.Parse(manifestacao)], n.StatusHubFiscal };
            }).ToList();
            return new
            {
                codigo = notas.Count,
                mensagem = notas.Count == 0 ? "Nenhuma NF-e de entrada." : string.Join("; ", notas.Select(n => $"{n.chNFe}: {n.manifestacao}")),
                notas
            };
        }
    }
}
