// Stand-in for the MF-e fiscal device (the CF-e device that the state's Integrador drives; not
// available here). Each method answers the pipe-separated text a SAT device returns: session, the
// code of the method (04xxx activation ... 06xxx sale, 07xxx cancellation ... 18xxx activation-code
// change) and the message, then the method's fields. A sale turns the sale data into the CF-e:
// access key, numbers, date, item and total values, change; the cancellation builds the CFeCanc of
// the last sale. Every answer is kept under its session for ConsultarNumeroSessao.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Integrador
{
    /// <summary>
    /// Answers are composed in memory, with no hardware: the activation code, the state, the block
    /// flag, the CF-e numbering, the last sale and the session answers live only in this object's
    /// fields, so they start over with each new instance, where a real device keeps them across
    /// restarts.
    /// </summary>
    internal sealed class Mfe
    {
        // The device's serial number and state (the MF-e is Ceará's, cUF 23, until AtivarSAT names another).
        private const string NumeroSerie = "900004321";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private static readonly Dictionary<string, string> Prefixos = new()
        {
            ["AtivarSAT"] = "04", ["ComunicarCertificadoIcpbrasil"] = "05", ["EnviarDadosVenda"] = "06",
            ["CancelarUltimaVenda"] = "07", ["ConsultarSAT"] = "08", ["TesteFimAFim"] = "09",
            ["ConsultarStatusOperacional"] = "10", ["ConsultarNumeroSessao"] = "11", ["AssociarAssinatura"] = "13",
            ["AtualizarSoftwareSAT"] = "14", ["ExtrairLogs"] = "15", ["BloquearSAT"] = "16", ["DesbloquearSAT"] = "17",
            ["TrocarCodigoDeAtivacao"] = "18"
        };

        private readonly Dictionary<string, string> _sessoes = new();
        private readonly List<string> _registro = new();
        private readonly List<string> _chaves = new();
        private string _codigoAtivacao;
        private int _cUF = 23;
        private bool _bloqueado;
        private int _nCFe;
        private XElement _ultimaVenda;

        public Resposta Responde(string metodo, Func<string, string> p)
        {
            if (metodo == null || !Prefixos.TryGetValue(metodo, out var prefixo))
                return null;

            var sessao = p("numeroSessao");
            // Before AtivarSAT has stored a code, any non-empty code passes this check, so sales
            // and other calls succeed on an unactivated device, which a real one refuses.
            var linha = metodo != "ConsultarSAT" && metodo != "AtivarSAT" && !CodigoValido(p("codigoDeAtivacao"))
                ? (prefixo is "06" or "07"
                    ? Linha(sessao, prefixo + "001", "0000", "Código de ativação inválido.", "", "")
                    : Linha(sessao, prefixo + "001", "Código de ativação inválido.", "", ""))
                : Executa(metodo, sessao, p);

            _sessoes[sessao] = linha;
            _registro.Add($"{DateTime.Now:yyyyMMddHHmmss} {metodo} {linha.Split('|')[1]}");
            return new Resposta("AP", linha.Split('|')[1], linha);
        }

        private bool CodigoValido(string codigo) =>
            !string.IsNullOrEmpty(codigo) && (_codigoAtivacao == null || codigo == _codigoAtivacao);

        private string Executa(string metodo, string sessao, Func<string, string> p)
        {
            switch (metodo)
            {
                case "EnviarDadosVenda":
                    if (_bloqueado)
                        return Linha(sessao, "06006", "0000", "SAT bloqueado pelo contribuinte", "", "");
                    var venda = Emite(p("dadosVenda"), _nCFe + 1);
                    if (venda == null)
                        return Linha(sessao, "06010", "0000", "Erro de validação do conteúdo.", "", "");
                    _nCFe++;
                    _ultimaVenda = venda.Value.CFe;
                    _chaves.Add(venda.Value.Chave);
                    return Linha(sessao, "06000", "0000", "Emitido com sucesso + conteúdo notas.", "", "", Base64(venda.Value.CFe),
                        venda.Value.Emissao.ToString("yyyyMMddHHmmss"), "CFe" + venda.Value.Chave, venda.Value.Total, venda.Value.Documento, venda.Value.QrCode);
                case "CancelarUltimaVenda":
                    return Cancela(sessao, p("chave"), p("dadosCancelamento"));
                case "TesteFimAFim":
                    var teste = Emite(p("dadosVenda"), 0);
                    return teste == null
                        ? Linha(sessao, "09099", "Erro desconhecido", "", "")
                        : Linha(sessao, "09000", "Emitido com sucesso", "", "", Base64(teste.Value.CFe), teste.Value.Emissao.ToString("yyyyMMddHHmmss"),
                            teste.Value.Chave.Substring(31, 6), "CFe" + teste.Value.Chave);
                case "ConsultarSAT":
                    return Linha(sessao, "08000", "SAT em operação.", "", "");
                case "ConsultarStatusOperacional":
                    var agora = DateTime.Now.ToString("yyyyMMddHHmmss");
                    // Network, memory, firmware, layout and certificate values here are fixed
                    // text, not read from any device; only the memory in use (4 KB per stored
                    // key), the last and first keys and the block flag follow the calls made.
                    return Linha(sessao, "10000", "Resposta com Sucesso.", "", "", NumeroSerie, "DHCP", "127.0.0.1", "00:00:00:00:00:00",
                        "255.0.0.0", "127.0.0.1", "127.0.0.1", "127.0.0.1", "CONECTADO", "ALTO", "4 GB", $"{_chaves.Count * 4} KB", agora,
                        "01.00.00", "00.08", Ultima(_chaves), _chaves.Count > 0 ? "CFe" + _chaves[0] : "", Ultima(_chaves), agora, agora,
                        "20240101", "20340101", _bloqueado ? "1" : "0");
                case "ConsultarNumeroSessao":
                    return _sessoes.TryGetValue(p("cNumeroDeSessao"), out var anterior) ? anterior : Linha(sessao, "11003", "Sessão não existe.", "", "");
                case "AtivarSAT":
                    if (_codigoAtivacao != null)
                        return Linha(sessao, "04003", "SAT já ativado", "", "");
                    (_codigoAtivacao, _cUF) = (p("codigoDeAtivacao"), int.TryParse(p("cUf"), out var uf) ? uf : _cUF);
                    return Linha(sessao, "04000", "Ativado corretamente", "", "");
                case "ComunicarCertificadoIcpbrasil":
                    return string.IsNullOrWhiteSpace(p("certificado"))
                        ? Linha(sessao, "05003", "Certificado Inválido", "", "")
                        : Linha(sessao, "05000", "Certificado transmitido com Sucesso", "", "");
                case "AssociarAssinatura":
                    // AssociarAssinatura and AtualizarSoftwareSAT always answer success without
                    // looking at their arguments, where a real device validates them.
                    return Linha(sessao, "13000", "Assinatura do AC Registrada", "", "");
                case "AtualizarSoftwareSAT":
                    return Linha(sessao, "14000", "Software Atualizado com Sucesso", "", "");
                case "ExtrairLogs":
                    return Linha(sessao, "15000", "Transferência completa", "", "", Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join("\n", _registro))));
                case "BloquearSAT":
                    if (_bloqueado)
                        return Linha(sessao, "16002", "Equipamento SAT já está bloqueado.", "", "");
                    _bloqueado = true;
                    return Linha(sessao, "16000", "Equipamento SAT bloqueado com sucesso.", "", "");
                case "DesbloquearSAT":
                    _bloqueado = false;
                    return Linha(sessao, "17000", "Equipamento SAT desbloqueado com sucesso.", "", "");
                default: // TrocarCodigoDeAtivacao
                    if (string.IsNullOrEmpty(p("novoCodigo")) || p("novoCodigo") != p("confNovoCodigo"))
                        return Linha(sessao, "18099", "Erro desconhecido", "", "");
                    _codigoAtivacao = p("novoCodigo");
                    return Linha(sessao, "18000", "Código de ativação alterado com sucesso.", "", "");
            }
        }

        /// <summary>
        /// Cancels the last sale only: the key must be that sale's. The CFeCanc carries the sale's
        /// date, issuer, customer and total, under a key of its own.
        /// </summary>
        private string Cancela(string sessao, string chave, string dadosCancelamento)
        {
            var venda = _ultimaVenda?.Element("infCFe");
            if (venda == null || "CFe" + chave != (string)venda.Attribute("Id"))
                return Linha(sessao, "07002", "0000", "Cupom inválido.", "", "");

            XElement pedido;
            try { pedido = XElement.Parse(dadosCancelamento).Element("infCFe"); }
            catch (Exception) { pedido = null; }
            if (pedido == null)
                return Linha(sessao, "07007", "0000", "Erro de validação do conteúdo", "", "");

            var agora = DateTime.Now;
            var chaveCanc = Chave(agora, (string)venda.Element("emit")?.Element("CNPJ"), ++_nCFe);
            var total = (string)venda.Element("total")?.Element("vCFe");
            var documento = Documento(venda);
            var qrCode = QrCode(chaveCanc, agora, total, documento, pedido);
            var vendaIde = venda.Element("ide");
            var canc = new XElement("CFeCanc", new XElement("infCFe",
                new XAttribute("Id", "CFe" + chaveCanc), new XAttribute("chCanc", "CFe" + chave), new XAttribute("versao", "0.08"),
                new XElement("dEmi", (string)vendaIde.Element("dEmi")), new XElement("hEmi", (string)vendaIde.Element("hEmi")),
                Ide(chaveCanc, agora, pedido.Element("ide"), qrCode), venda.Element("emit"), venda.Element("dest"),
                new XElement("total", new XElement("vCFe", total)), pedido.Element("infAdic")));

            _ultimaVenda = null;
            _chaves.Add(chaveCanc);
            return Linha(sessao, "07000", "0000", "Cupom cancelado com sucesso + conteúdo CF-e-SAT cancelado.", "", "", Base64(canc),
                agora.ToString("yyyyMMddHHmmss"), "CFe" + chaveCanc, total, documento, qrCode);
        }

        /// <summary>
        /// The CF-e of the sale data: each item's vProd (qCom x vUnCom) and vItem (less its
        /// discount, plus its other charges), the totals, vCFe (less the subtotal discount, plus
        /// its increase) and the change of the payments; null when the data is not a sale or the
        /// payments do not cover vCFe.
        /// </summary>
        private (XElement CFe, string Chave, DateTime Emissao, string Total, string Documento, string QrCode)? Emite(string dadosVenda, int numero)
        {
            XElement cfe;
            try { cfe = XElement.Parse(dadosVenda); }
            catch (Exception) { return null; }
            var inf = cfe.Element("infCFe");
            if (inf?.Element("ide") == null || inf.Element("emit") == null || !inf.Elements("det").Any())
                return null;

            decimal vProdTotal = 0, vDescTotal = 0, vOutroTotal = 0, vItemTotal = 0;
            foreach (var prod in inf.Elements("det").Select(d => d.Element("prod")).Where(d => d != null))
            {
                var vProd = Math.Round(Valor(prod, "qCom") * Valor(prod, "vUnCom"), 2);
                var vItem = vProd - Valor(prod, "vDesc") + Valor(prod, "vOutro");
                prod.Element("vUnCom")?.AddAfterSelf(new XElement("vProd", Texto(vProd)));
                prod.Add(new XElement("vItem", Texto(vItem)));
                (vProdTotal, vDescTotal, vOutroTotal, vItemTotal) = (vProdTotal + vProd, vDescTotal + Valor(prod, "vDesc"), vOutroTotal + Valor(prod, "vOutro"), vItemTotal + vItem);
            }

            var total = inf.Element("total") ?? new XElement("total");
            var descAcr = total.Element("DescAcrEntr");
            var vCFe = vItemTotal - Valor(descAcr, "vDescSubtot") + Valor(descAcr, "vAcresSubtot");
            var pago = inf.Element("pgto")?.Elements("MP").Sum(mp => Valor(mp, "vMP")) ?? 0;
            if (pago < vCFe)
                return null;
            total.AddFirst(new XElement("ICMSTot", new XElement("vProd", Texto(vProdTotal)), new XElement("vDesc", Texto(vDescTotal)),
                new XElement("vOutro", Texto(vOutroTotal))), new XElement("vCFe", Texto(vCFe)));
            if (total.Parent == null)
                inf.Elements("det").Last().AddAfterSelf(total);
            inf.Element("pgto")!.Add(new XElement("vTroco", Texto(pago - vCFe)));

            var agora = DateTime.Now;
            var chave = Chave(agora, (string)inf.Element("emit").Element("CNPJ"), numero);
            var documento = Documento(inf);
            var qrCode = QrCode(chave, agora, Texto(vCFe), documento, inf);
            inf.Element("ide")!.ReplaceWith(Ide(chave, agora, inf.Element("ide"), qrCode));
            inf.SetAttributeValue("Id", "CFe" + chave);
            inf.SetAttributeValue("versao", "0.08");
            inf.SetAttributeValue("versaoSB", "010000");
            return (cfe, chave, agora, Texto(vCFe), documento, qrCode);
        }

        /// <summary>
        /// The ide the device fills (from the key: state, random code, model, serial, number,
        /// check digit) before what the sale brought (software house, its signature, cashier).
        /// </summary>
        private static XElement Ide(string chave, DateTime agora, XElement pedido, string qrCode)
        {
            // tpAmb is fixed at 2, so every CF-e this stub issues is marked as homologation.
            var ide = new XElement("ide", new XElement("cUF", chave[..2]), new XElement("cNF", chave.Substring(37, 6)), new XElement("mod", "59"),
                new XElement("nserieSAT", NumeroSerie), new XElement("nCFe", chave.Substring(31, 6)), new XElement("dEmi", agora.ToString("yyyyMMdd")),
                new XElement("hEmi", agora.ToString("HHmmss")), new XElement("cDV", chave[43..]), new XElement("tpAmb", "2"));
            ide.Add(pedido?.Elements().Where(e => e.Name != "numeroCaixa"), new XElement("assinaturaQRCODE", qrCode), pedido?.Element("numeroCaixa"));
            return ide;
        }

        private string Chave(DateTime quando, string cnpj, int numero)
        {
            var digitos = $"{_cUF:D2}{quando:yyMM}{new string((cnpj ?? "").Where(char.IsDigit).ToArray()).PadLeft(14, '0')}59{NumeroSerie}" +
                          $"{numero:D6}{Random.Shared.Next(1000000):D6}";
            int soma = 0, peso = 2;
            for (var i = digitos.Length - 1; i >= 0; i--, peso = peso == 9 ? 2 : peso + 1)
                soma += (digitos[i] - '0') * peso;
            return digitos + (11 - soma % 11 >= 10 ? 0 : 11 - soma % 11);
        }

        /// <summary>
        /// assinaturaQRCODE here is a Base64 SHA-256 hash of the fields, not a signature made with
        /// the device's private key, and the CF-e carries no XML signature element, so no signature
        /// check on these documents can succeed.
        /// </summary>
        private static string QrCode(string chave, DateTime agora, string total, string documento, XElement infCFe) =>
            Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(
                $"{chave}|{agora:yyyyMMddHHmmss}|{total}|{documento}|{(string)infCFe.Element("ide")?.Element("signAC")}")));

        private static string Documento(XElement infCFe) =>
            (string)infCFe.Element("dest")?.Element("CPF") ?? (string)infCFe.Element("dest")?.Element("CNPJ") ?? "";

        private static decimal Valor(XElement pai, string nome) =>
            decimal.TryParse((string)pai?.Element(nome), NumberStyles.Number, Inv, out var valor) ? valor : 0m;

        private static string Texto(decimal valor) => valor.ToString("0.00", Inv);

        private static string Base64(XElement xml) => Convert.ToBase64String(Encoding.UTF8.GetBytes(xml.ToString(SaveOptions.DisableFormatting)));

        private static string Ultima(List<string> chaves) => chaves.Count > 0 ? "CFe" + chaves[^1] : "";

        private static string Linha(string sessao, string codigo, params string[] campos) => string.Join("|", new[] { sessao, codigo }.Concat(campos));
    }
}
