// Stand-in for the state's Integrador program (the state's software that the point-of-sale client
// talks to through two folders, not available here). It watches the Input folder: each request
// written there as <Integrador><Identificador><Valor/></Identificador><Componente Nome=""><Metodo
// Nome=""><Construtor/><Parametros><Parametro><Nome/><Valor/></Parametro>... is taken away and
// answered in the Output folder by a file carrying the same Identificador, with the component's
// answer computed from the request: the MF-e device's methods (Mfe.cs), the NFC-e authority's
// services (Nfce.cs) and the VFP-e validator's fiscal response (below).
//     Integrador <Input folder> <Output folder>
using System.Globalization;
using System.Xml.Linq;

namespace Integrador
{
    public static class Programa
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Uso: Integrador <pasta Input> <pasta Output>");
                return 2;
            }

            using var vigia = Inicia(args[0], args[1], Console.Out);
            Console.WriteLine($"Integrador: {Path.GetFullPath(args[0])} -> {Path.GetFullPath(args[1])} (Ctrl+C encerra)");
            var fim = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; fim.Set(); };
            fim.Wait();
            return 0;
        }

        /// <summary>
        /// Starts answering the requests of the input folder in the output folder (both are
        /// created when missing) until the result is disposed.
        /// </summary>
        public static IDisposable Inicia(string entrada, string saida, TextWriter registro = null) =>
            new Vigia(Directory.CreateDirectory(entrada).FullName, Directory.CreateDirectory(saida).FullName, registro ?? TextWriter.Null);
    }

    /// <summary>
    /// What a component answers: a code (AP when the request was processed, EE when it was not),
    /// its value, the component's own fields and its retorno (a text or an XML element).
    /// </summary>
    internal sealed record Resposta(string Codigo, string Valor, object Retorno, params (string Nome, string Valor)[] Campos)
    {
        public static Resposta Erro(string mensagem) => new("EE", "", mensagem);
    }

    internal sealed class Vigia : IDisposable
    {
        private readonly string _entrada;
        private readonly string _saida;
        private readonly TextWriter _registro;
        private readonly CancellationTokenSource _fim = new();
        private readonly Task _tarefa;
        private readonly Mfe _mfe = new();
        private readonly Nfce _nfce = new();
        private long _respostasFiscais;

        public Vigia(string entrada, string saida, TextWriter registro)
        {
            (_entrada, _saida, _registro) = (entrada, saida, registro);
            _tarefa = Task.Run(Vigiar);
        }

        public void Dispose()
        {
            _fim.Cancel();
            _tarefa.Wait();
        }

        private async Task Vigiar()
        {
            while (!_fim.IsCancellationRequested)
            {
                foreach (var arquivo in Directory.GetFiles(_entrada, "*.xml").OrderBy(File.GetLastWriteTimeUtc))
                {
                    try
                    {
                        var pedido = File.ReadAllText(arquivo);
                        File.Delete(arquivo);
                        Atende(pedido);
                    }
                    catch (Exception e)
                    {
                        _registro.WriteLine($"{Path.GetFileName(arquivo)}: {e.Message}");
                    }
                }

                try { await Task.Delay(100, _fim.Token); } catch (TaskCanceledException) { }
            }
        }

        private void Atende(string pedido)
        {
            var raiz = XElement.Parse(pedido);
            var identificador = (string)raiz.Element("Identificador")?.Element("Valor") ?? throw new InvalidDataException("Requisição sem Identificador.");
            var componente = raiz.Element("Componente");
            var (nomeComponente, metodo) = ((string)componente?.Attribute("Nome"), (string)componente?.Element("Metodo")?.Attribute("Nome"));
            var parametros = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var parametro in componente?.Descendants("Parametro") ?? [])
                parametros[(string)parametro.Element("Nome") ?? ""] = (string)parametro.Element("Valor") ?? "";
            string P(string nome) => parametros.TryGetValue(nome, out var valor) ? valor : "";

            var resposta = nomeComponente switch
            {
                "MF-e" => _mfe.Responde(metodo, P),
                "NFCE" => _nfce.Responde(metodo, P),
                "VFP-e" when metodo == "RespostaFiscal" => RespostaFiscal(P),
                _ => null
            } ?? Resposta.Erro($"Método {metodo} do componente {nomeComponente} não disponível no Integrador.");

            var xml = new XElement("Integrador",
                new XElement("Identificador", identificador),
                new XElement("Componente", new XAttribute("Nome", nomeComponente ?? ""), new XElement("Metodo", new XAttribute("Nome", metodo ?? ""))),
                new XElement("IntegradorResposta", new XElement("Codigo", resposta.Codigo), new XElement("Valor", resposta.Valor)),
                new XElement("Resposta", resposta.Campos.Select(c => new XElement(c.Nome, c.Valor)), new XElement("retorno", resposta.Retorno)));

            var temporario = Path.Combine(_saida, identificador + ".tmp");
            File.WriteAllText(temporario, xml.ToString(SaveOptions.DisableFormatting));
            File.Move(temporario, Path.ChangeExtension(temporario, ".xml"), true);
            _registro.WriteLine($"{nomeComponente} {metodo} {identificador}: {resposta.Codigo} {resposta.Valor}");
        }

        /// <summary>
        /// The validator registers the fiscal document of a card payment waiting in its queue
        /// (idFila) and answers the number of the registration; without the validator's key, the
        /// queue id or the document's access key it registers nothing.
        /// </summary>
        private Resposta RespostaFiscal(Func<string, string> p)
        {
            if (string.IsNullOrWhiteSpace(p("chaveAcessoValidador")))
                return Resposta.Erro("Chave de acesso do validador não informada.");
            if (!long.TryParse(p("idFila"), out var idFila) || idFila <= 0 || p("ChaveAcesso").Length != 44)
                return Resposta.Erro("Pagamento (idFila) ou chave de acesso do documento fiscal inválidos.");

            var registro = (++_respostasFiscais).ToString(CultureInfo.InvariantCulture);
            return new Resposta("AP", registro, registro, ("IdFila", p("idFila")), ("Mensagem",
                $"Resposta fiscal do documento {p("NumeroDocumento")} registrada para o pagamento {p("idFila")} ({p("Bandeira")} {p("Nsu")})."));
        }
    }
}
