/*
 * Carries three strings: CNPJ, SerieSAT and Assinatura.
 */
namespace Client.Common.External.Model
{
    public class DadosAssinaturaSat
    {
        public string CNPJ { get; set; }

        public string SerieSAT { get; set; }

        public string Assinatura { get; set; }
    }
}
