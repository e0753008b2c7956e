// Stand-in for the state authority's NFC-e services reached through the Integrador (its NFCE
// component; not available here): authorization (NfeAutorizacaoLote12), query (NfeConsulta2Soap12),
// cancellation event (RecepcaoEvento) and number voiding (NfeInutilizacao2Soap12), each also under
// the homologation name with an H before it. The answer is the authority's XML for the dados sent,
// its status also given as the Integrador's value; what it authorized, cancelled and voided is kept,
// so later requests answer from it.
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Integrador
{
    /// <summary>
    /// The authority's state is kept only in this object's dictionary and list, so it starts empty
    /// and nothing persists. No schema, certificate or digital signature is checked, where the real
    /// web services reject unsigned or malformed documents.
    /// </summary>
    internal sealed class Nfce
    {
        private static readonly XNamespace Ns = "http://www.portalfiscal.inf.br/nfe";
        private readonly Dictionary<string, Nota> _notas = new();
        private readonly List<(string Cnpj, string Mod, int Serie, long Inicio, long Fim)> _inutilizadas = new();
        private long _protocolos;

        private sealed class Nota
        {
            public string Protocolo, DigVal, Recebimento;
            public XElement Cancelamento;
        }

        public Resposta Responde(string metodo, Func<string, string> p)
        {
            var tpAmb = metodo?.StartsWith('H') == true ? "2" : "1";
            Func<XElement, string, Resposta> servico = (tpAmb == "2" ? metodo[1..] : metodo) switch
            {
                "NfeAutorizacaoLote12" => Autoriza,
                "NfeConsulta2Soap12" => Consulta,
                "RecepcaoEvento" => Cancela,
                "NfeInutilizacao2Soap12" => Inutiliza,
                _ => null
            };
            if (servico == null)
                return null;

            try { return servico(XElement.Parse(p("dados")), tpAmb); }
            catch (System.Xml.XmlException) { return Resposta.Erro("Os dados da requisição não são um XML."); }
        }

        private Resposta Autoriza(XElement dados, string tpAmb)
        {
            var infNFe = dados.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == "infNFe");
            var chave = ((string)infNFe?.Attribute("Id") ?? "").Replace("NFe", "");
            if (chave.Length != 44)
                return Resposta.Erro("Os dados não trazem a NF-e (infNFe com Id).");

            Nota nota = null;
            var (cStat, xMotivo) = Valor(infNFe, "tpAmb") != tpAmb ? ("252", "Rejeição: Ambiente informado diverge do Ambiente de recebimento")
                : _notas.ContainsKey(chave) ? ("204", "Rejeição: Duplicidade de NF-e")
                : ("100", "Autorizado o uso da NF-e");
            if (cStat == "100")
            {
                // The request's DigestValue is copied into digVal without being verified; an
                // unsigned NF-e is still authorized, with a SHA-1 of its infNFe as digVal, where
                // the real service rejects it.
                var digest = dados.Descendants().FirstOrDefault(e => e.Name.LocalName == "DigestValue")?.Value
                             ?? Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes(infNFe.ToString(SaveOptions.DisableFormatting))));
                _notas[chave] = nota = new Nota { Protocolo = Protocolo(tpAmb, chave[..2]), DigVal = digest, Recebimento = Agora() };
            }

            return new Resposta("AP", cStat, E("retEnviNFe", new XAttribute("versao", "4.00"), E("tpAmb", tpAmb), E("verAplic", "Integrador"),
                E("cStat", "104"), E("xMotivo", "Lote processado"), E("cUF", chave[..2]), E("dhRecbto", Agora()),
                ProtNFe(tpAmb, chave, cStat, xMotivo, nota)), ("Mensagem", xMotivo));
        }

        private Resposta Consulta(XElement dados, string tpAmb)
        {
            var chave = Valor(dados, "chNFe");
            _notas.TryGetValue(chave, out var nota);
            var (cStat, xMotivo) = nota == null ? ("217", "Rejeição: NF-e não consta na base de dados da SEFAZ")
                : nota.Cancelamento != null ? ("101", "Cancelamento de NF-e homologado")
                : ("100", "Autorizado o uso da NF-e");

            return new Resposta("AP", cStat, E("retConsSitNFe", new XAttribute("versao", "4.00"), E("tpAmb", tpAmb), E("verAplic", "Integrador"),
                E("cStat", cStat), E("xMotivo", xMotivo), E("cUF", chave.Length == 44 ? chave[..2] : ""), E("dhRecbto", Agora()), E("chNFe", chave),
                nota == null ? null : ProtNFe(tpAmb, chave, "100", "Autorizado o uso da NF-e", nota),
                nota?.Cancelamento == null ? null : E("procEventoNFe", new XAttribute("versao", "1.00"), nota.Cancelamento)), ("Mensagem", xMotivo));
        }

        /// <summary>
        /// Registers the cancellation of an authorized NF-e whose authorization protocol is the one
        /// given, once.
        /// </summary>
        private Resposta Cancela(XElement dados, string tpAmb)
        {
            var infEvento = dados.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == "infEvento");
            var chave = Valor(infEvento, "chNFe");
            _notas.TryGetValue(chave, out var nota);
            // Only the key, a cancellation already on record and the protocol number are checked:
            // no deadline, justification text, event type or sequence number is validated, as the
            // real service does.
            var (cStat, xMotivo) = nota == null ? ("217", "Rejeição: NF-e não consta na base de dados da SEFAZ")
                : nota.Cancelamento != null ? ("573", "Rejeição: Duplicidade de Evento")
                : Valor(infEvento, "nProt") != nota.Protocolo ? ("222", "Rejeição: Protocolo de Autorização de Uso difere do cadastrado")
                : ("135", "Evento registrado e vinculado a NF-e");
            var cOrgao = chave.Length == 44 ? chave[..2] : "";

            var retEvento = E("retEvento", new XAttribute("versao", "1.00"), E("infEvento", E("tpAmb", tpAmb), E("verAplic", "Integrador"),
                E("cOrgao", cOrgao), E("cStat", cStat), E("xMotivo", xMotivo), E("chNFe", chave), E("tpEvento", Valor(infEvento, "tpEvento")),
                E("xEvento", "Cancelamento"), E("nSeqEvento", Valor(infEvento, "nSeqEvento")), E("dhRegEvento", Agora()),
                cStat == "135" ? E("nProt", Protocolo(tpAmb, cOrgao)) : null));
            if (cStat == "135")
                nota.Cancelamento = retEvento;

            return new Resposta("AP", cStat, E("retEnvEvento", new XAttribute("versao", "1.00"), E("idLote", Valor(dados, "idLote")), E("tpAmb", tpAmb),
                E("verAplic", "Integrador"), E("cOrgao", cOrgao), E("cStat", "128"), E("xMotivo", "Lote de Evento Processado"), retEvento), ("Mensagem", xMotivo));
        }

        /// <summary>
        /// Voids a range of numbers of an issuer, model and series unless one of them was authorized
        /// or already voided.
        /// </summary>
        private Resposta Inutiliza(XElement dados, string tpAmb)
        {
            var infInut = dados.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == "infInut");
            var (cnpj, mod) = (Valor(infInut, "CNPJ"), Valor(infInut, "mod"));
            int.TryParse(Valor(infInut, "serie"), out var serie);
            long.TryParse(Valor(infInut, "nNFIni"), out var inicio);
            long.TryParse(Valor(infInut, "nNFFin"), out var fim);
            bool NaFaixa(long numero) => numero >= inicio && numero <= fim;

            // Beyond the environment, the range and overlap with authorized or voided numbers,
            // nothing is checked here, such as the justification or the year.
            var (cStat, xMotivo) = Valor(infInut, "tpAmb") != tpAmb ? ("252", "Rejeição: Ambiente informado diverge do Ambiente de recebimento")
                : inicio <= 0 || fim < inicio ? ("242", "Rejeição: Faixa de numeração inválida")
                : _notas.Keys.Any(c => c.Substring(6, 14) == cnpj && c.Substring(20, 2) == mod && int.Parse(c.Substring(22, 3)) == serie && NaFaixa(long.Parse(c.Substring(25, 9))))
                    ? ("241", "Rejeição: Um número da faixa já foi utilizado")
                : _inutilizadas.Any(i => i.Cnpj == cnpj && i.Mod == mod && i.Serie == serie && (NaFaixa(i.Inicio) || NaFaixa(i.Fim) || (i.Inicio <= inicio && i.Fim >= fim)))
                    ? ("256", "Rejeição: Uma NF-e da faixa já está inutilizada na Base de dados da SEFAZ")
                : ("102", "Inutilização de número homologado");
            if (cStat == "102")
                _inutilizadas.Add((cnpj, mod, serie, inicio, fim));

            return new Resposta("AP", cStat, E("retInutNFe", new XAttribute("versao", "4.00"), E("infInut", E("tpAmb", tpAmb), E("verAplic", "Integrador"),
                E("cStat", cStat), E("xMotivo", xMotivo), E("cUF", Valor(infInut, "cUF")), E("ano", Valor(infInut, "ano")), E("CNPJ", cnpj), E("mod", mod),
                E("serie", serie), E("nNFIni", inicio), E("nNFFin", fim), E("dhRecbto", Agora()),
                cStat == "102" ? E("nProt", Protocolo(tpAmb, Valor(infInut, "cUF"))) : null)), ("Mensagem", xMotivo));
        }

        private static XElement ProtNFe(string tpAmb, string chave, string cStat, string xMotivo, Nota nota) =>
            E("protNFe", new XAttribute("versao", "4.00"), E("infProt", E("tpAmb", tpAmb), E("verAplic", "Integrador"), E("chNFe", chave),
                E("dhRecbto", nota?.Recebimento ?? Agora()), nota == null ? null : E("nProt", nota.Protocolo),
                nota == null ? null : E("digVal", nota.DigVal), E("cStat", cStat), E("xMotivo", xMotivo)));

        private string Protocolo(string tpAmb, string cUF) => $"{tpAmb}{cUF}{DateTime.Now:yy}{++_protocolos:D10}";

        private static string Agora() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");

        private static string Valor(XElement pai, string nome) =>
            pai?.Descendants().FirstOrDefault(e => e.Name.LocalName == nome)?.Value ?? "";

        private static XElement E(string nome, params object[] conteudo) => new(Ns + nome, conteudo);
    }
}
