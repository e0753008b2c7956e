/*
 * One payment entry with an int tPag, a decimal vPag and a date kept as a string;
 * DadosConciliacaoFinanceira holds a list of these.
 */
namespace Client.Common.External.Model
{
    public class DadosPagamentoConciliacaoFinanceira
    {
        public int tPag { get; set; }

        public decimal vPag { get; set; }

        public string dPag { get; set; }
    }
}
