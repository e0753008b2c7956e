/*
 * Holds one NFC-e cancellation request as plain settable properties, with no checks of its own.
 */
namespace Client.BLL.Classes.IntegradorFiscal
{
    public class CancelaNFCeIntegrador
    {
        public string Identificador { get; set; }

        public string NumeroSessao { get; set; }

        public string ChaveAcessoValidador { get; set; }

        public string UF { get; set; }

        public string Dados { get; set; }

        public bool IndicaHomologacao { get; set; }
    }
}
