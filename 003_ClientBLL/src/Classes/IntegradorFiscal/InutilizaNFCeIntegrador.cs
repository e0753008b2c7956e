/*
 * Plain settable fields of one NFC-e request; unlike cancellation and query it adds NumeroNFCe and
 * versaoDados but lacks ChaveAcessoValidador.
 */
namespace Client.BLL.Classes.IntegradorFiscal
{
    public class InutilizaNFCeIntegrador
    {
        public string Identificador { get; set; }

        public string NumeroSessao { get; set; }

        public string versaoDados { get; set; }

        public string UF { get; set; }

        public string Dados { get; set; }

        public string NumeroNFCe { get; set; }

        public bool IndicaHomologacao { get; set; }
    }
}
