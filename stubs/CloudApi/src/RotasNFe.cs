// Stands in for the cloud's NF-e API (api/NFWebApi/*) with SEFAZ's answers: authorization of an
// NF-e sent as XML or as JSON (built and signed by XmlFactory), its events and inutilization,
// and the queries, all from the documents the stand-in keeps; and the EFD-Reinf events the
// cloud receives for the issuer, each answered on its own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using MidaZa.Domain.Models.RequestPayload.Consulta;
using MidaZa.Domain.Models.RequestPayload.Inutilizacao;
using Newtonsoft.Json.Linq;
using XmlFactory;
using XmlFactory.Handlers;

namespace CloudApi
{
    public sealed partial class CloudApiServer
    {
        private const string CondicaoUsoCCe =
            "A Carta de Correcao e disciplinada pelo paragrafo 1o-A do art. 7o do Convenio S/N, de 15 de dezembro de 1970 e pode ser utilizada " +
            "para regularizacao de erro ocorrido na emissao de documento fiscal, desde que o erro nao esteja relacionado com: I - as variaveis " +
            "que determinam o valor do imposto tais como: base de calculo, aliquota, diferenca de preco, quantidade, valor da operacao ou da " +
            "prestacao; II - a correcao de dados cadastrais que implique mudanca do remetente ou do destinatario; III - a data de emissao ou de saida.";

        /// <summary>The EFD-Reinf events the cloud takes, by code, and whether each belongs to a period (PerApur, yyyy-MM).</summary>
        private static readonly Dictionary<string, (string Nome, bool Periodico)> EventosReinf = new()
        {
            ["R-1000"] = ("Informacoes do contribuinte", false),
            ["R-1070"] = ("Tabela de processos administrativos/judiciais", false),
            ["R-2010"] = ("Retencao previdenciaria - servicos tomados", true),
            ["R-2020"] = ("Retencao previdenciaria - servicos prestados", true),
            ["R-2099"] = ("Fechamento dos eventos da serie R-2000", true),
            ["R-4020"] = ("Pagamentos/creditos a beneficiario pessoa juridica", true),
            ["R-4099"] = ("Fechamento/reabertura dos eventos da serie R-4000", true)
        };

        private int _recibosReinf;

        private AutorizacaoNFeXmlSefazHandler HandlerNFe() =>
            new(_nuvem.Cache, new XmlSignatureGenerator(), new AutorizacaoKeyGenerator(), _nuvem.Configuracao);

        private void MapNFe()
        {
            _app.MapPost("api/NFWebApi/EnviaNFeXmlCompactado", async c => await Responde(c, AutorizaXml((await FormularioCompactado<DadosXml>(c)).Xml)));
            _app.MapPost("api/NFWebApi/EnviaNFeXmlCompactadoeRecebeNFeEntrada", async c =>
                await Responde(c, AutorizaERecebe((await FormularioCompactado<DadosXml>(c)).Xml)));
            _app.MapPost("api/NFWebApi/EnviaNFeJsonCompactado", async c => await Responde(c, await AutorizaJsonAsync(await FormularioCompactado<DadosNFe>(c))));
            Post<DadosXml>("api/NFWebApi/AssinarXML", async d => await AssinaAsync(d));
            Post<DadosConsulta>("api/NFWebApi/ConsultaNFe", d => Task.FromResult<object>(Consulta(d, 55)));
            Post<DadosConsulta>("api/NFWebApi/GetByStatusAlterado", d => Task.FromResult<object>(StatusAlterado(d, 55)));
            Post<DadosInutilizacao>("api/NFWebApi/InutilizaNFe", async d =>
                _nuvem.Emissores.ContainsKey(d.Cnpj ?? "") ? await _nuvem.InutilizaAsync(d, 55) : Nuvem.NaoCadastrado());
            Post<DadosCancelamento>("api/NFWebApi/CancelaNFe", d => EventoAsync(d, 110111, "Cancelamento"));
            Post<DadosCancelamento>("api/NFWebApi/CartaCorrecaoNFe", d => EventoAsync(d, 110110, "Carta de Correcao",
                Elemento("xCorrecao", d.xCorrecao), Elemento("xCondUso", CondicaoUsoCCe)));
            Post<DadosCancelamento>("api/NFWebApi/AtorInteressado", d => EventoAsync(d, 110150, "Ator interessado na NF-e",
                Elemento("cOrgaoAutor", d.ChNFe?[..2]), Elemento("tpAutor", d.tpAutor), Elemento("verAplic", "CloudApi"),
                new XElement(Nuvem.Ns + "autXML", Elemento(d.autXML?.CNPJ != null ? "CNPJ" : "CPF", d.autXML?.CNPJ ?? d.autXML?.CPF)),
                Elemento("tpAutorizacao", d.tpAutorizacao ?? 0)));
            Post<DadosCancelamento>("api/NFWebApi/EventoEntrega", d => EventoAsync(d, 110192, "Insucesso na Entrega da NF-e",
                Elemento("cOrgaoAutor", d.ChNFe?[..2]), Elemento("verAplic", "CloudApi"), Elemento("dhTentativaEntrega", d.dhTentativaEntrega),
                Elemento("nTentativa", d.nTentativa), Elemento("tpMotivo", d.tpMotivo), Elemento("hashTentativaEntrega", d.hashTentativaEntrega),
                Elemento("dhHashTentativaEntrega", d.dhHashTentativaEntrega)));
            Post<JObject>("api/NFWebApi/Envia_EFD_Reinf", d => Task.FromResult<object>(EnviaEfdReinf(d)));
            Post<DadosCancelamento>("api/NFWebApi/ConsultaEventoEntrega", d => Task.FromResult<object>(
                _nuvem.Notas.TryGetValue(d.ChNFe ?? "", out var nota)
                    ? nota.Eventos.Where(e => e.Contains("<tpEvento>110192</tpEvento>")).Select(e => new
                    {
                        CodStatus = "135", DescrStatus = "Evento registrado e vinculado a NF-e", IndicaErro = false,
                        nProt = XDocument.Parse(e).GetLastElementByName("nProt").Value
                    }).ToList<object>()
                    : [new { CodStatus = "217", DescrStatus = "Rejeição: NF-e não consta na base de dados da SEFAZ", IndicaErro = true }]));
        }

        private static XElement Elemento(string nome, object valor) => valor == null ? null : new XElement(Nuvem.Ns + nome, valor);

        /// <summary>
        /// An NF-e authorized as EnviaNFeXmlCompactado does, then kept as an incoming NF-e of the party
        /// that receives the goods, so that its ConsultaNFeEntradaLista lists it: the recipient (dest),
        /// who has it already, or, for the issuer's own entry note (tpNF 0), the issuer itself.
        /// </summary>
        private RetornoPadrao AutorizaERecebe(string xml)
        {
            var retorno = AutorizaXml(xml);
            if (retorno.cStat == "100" && _nuvem.Notas.TryGetValue(retorno.chNFe, out var nota)
                && XDocument.Parse(nota.Xml).GetFirstElementByName("tpNF")?.Value == "0")
                nota.RecebidaPor = nota.Cnpj;
            return retorno;
        }

        /// <summary>
        /// The issuer's EFD-Reinf events (Eventos: {"Evento": "R-2010", "PerApur": "2024-05", ...}),
        /// each answered on its own: 0 with the receipt number, or 1 with why it was refused (not an
        /// EFD-Reinf event, or a period missing, malformed or still to come).
        /// </summary>
        private List<object> EnviaEfdReinf(JObject dados)
        {
            var cnpj = (string)dados["CNPJ"];
            if (!_nuvem.Emissores.ContainsKey(cnpj ?? ""))
            {
                var recusa = Nuvem.NaoCadastrado();
                return [new { codigo = recusa.cStat, descricao = recusa.xMotivo }];
            }

            if (dados["Eventos"] is not JArray { Count: > 0 } eventos)
                return [new { codigo = "1", descricao = "Erro: nenhum evento em Eventos." }];
            return eventos.Select((evento, i) => EventoReinf(cnpj, evento as JObject, i + 1)).ToList();
        }

        private object EventoReinf(string cnpj, JObject evento, int ordem)
        {
            var codigo = (evento?["Evento"] as JValue)?.Value?.ToString();
            if (codigo == null || !EventosReinf.TryGetValue(codigo, out var tipo))
                return new { codigo = "1", descricao = $"Erro: evento {ordem} ({codigo ?? "sem código"}) não é um evento da EFD-Reinf." };

            var perApur = (evento["PerApur"] as JValue)?.Value?.ToString();
            var periodo = DateTime.Today;
            if (tipo.Periodico && (!DateTime.TryParseExact(perApur, "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out periodo)
                                   || periodo > DateTime.Today))
                return new { codigo = "1", descricao = $"Erro: evento {ordem} ({codigo}) com período de apuração inválido: {perApur ?? "ausente"}." };

            var recibo = $"{Interlocked.Increment(ref _recibosReinf):D5}-{periodo:MM}-{codigo[2..]}-{DateTime.Today:yyMM}-{cnpj[..5]}";
            return new { codigo = "0", descricao = $"Sucesso: evento {ordem} ({codigo} - {tipo.Nome}{(tipo.Periodico ? " de " + perApur : "")}) recebido, recibo {recibo}." };
        }

        /// <summary>An NF-e sent as JSON: XmlFactory builds and signs it for the registered issuer, then SEFAZ authorizes it.</summary>
        private async Task<RetornoPadrao> AutorizaJsonAsync(DadosNFe dados)
        {
            var emissor = _nuvem.DataEmissor(dados.CNPJ);
            if (emissor == null)
                return Nuvem.NaoCadastrado();

            var handler = HandlerNFe();
            var nfe = await handler.SignAsync(await handler.TransformAsync(dados, emissor), _nuvem.Certificado(dados.CNPJ));
            return AutorizaXml(nfe.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>The NF-e XML given back signed with the issuer's certificate.</summary>
        private async Task<RetornoPadrao> AssinaAsync(DadosXml dados)
        {
            var xml = XDocument.Parse(dados.Xml);
            var cnpj = dados.Cnpj ?? xml.GetFirstElementByName("emit")?.GetFirstElementByName("CNPJ")?.Value;
            if (_nuvem.DataEmissor(cnpj) == null)
                return Nuvem.NaoCadastrado();

            var assinado = await HandlerNFe().SignAsync(xml, _nuvem.Certificado(cnpj));
            return new RetornoPadrao
            {
                cStat = "M0000", xMotivo = "XML assinado.", chNFe = assinado.GetChaveNotaFromIdAttribute(),
                XmlCompactado = assinado.ToString(SaveOptions.DisableFormatting).EncodeToZIP()
            };
        }

        /// <summary>An event of an NF-e the stand-in holds; SEFAZ's 217 for another, 218 once cancelled.</summary>
        private async Task<object> EventoAsync(DadosCancelamento dados, int tpEvento, string descricao, params XElement[] detalhe)
        {
            if (!_nuvem.Notas.TryGetValue(dados.ChNFe ?? "", out var nota))
                return Nuvem.Recusa("217", "Rejeição: NF-e não consta na base de dados da SEFAZ", dados.ChNFe);
            if (nota.Cancelada)
                return Nuvem.Recusa("218", "Rejeição: NF-e já está cancelada na base de dados da SEFAZ", dados.ChNFe);
            return await _nuvem.EventoAsync(nota, tpEvento, descricao, dados, detalhe.Where(d => d != null).ToArray());
        }
    }
}
