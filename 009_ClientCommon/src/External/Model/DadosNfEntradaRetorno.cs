namespace Client.Common.External.Model
{
    public class DadosNfEntradaRetorno
    {
        public string codigo { get; set; }

        public string mensagem { get; set; }
    }
}
