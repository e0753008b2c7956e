namespace Client.Common.External.Model
{
    public class DadosPagamentoConciliacaoFinanceira
    {
        public string tPag { get; set; }

        public string vPag { get; set; }

        public string dPag { get; set; }
    }
}
