/*
 * Holds one authorization request as plain settable properties, with no checks or conversions of
 * its own.
 */
using System;

namespace Client.BLL.Classes.IntegradorFiscal
{
    /// <summary>
    /// NFC-e sent through the Integrador (NFCeIntegrador.Autoriza).
    /// </summary>
    public class AutorizaNFCeIntegrador
    {
        public string Identificador { get; set; }

        public string NumeroSessao { get; set; }

        public string ChaveAcessoValidador { get; set; }

        public string UF { get; set; }

        public string VersaoDados { get; set; }

        public string Dados { get; set; }

        public string NumeroNFCe { get; set; }

        /// <summary>
        /// Only the emission moment is typed; ValorNFCe and NumeroNFCe stay text, so their format
        /// is up to whoever fills them.
        /// </summary>
        public DateTime DataHoraNFCeGerado { get; set; }

        public string ValorNFCe { get; set; }

        public bool IndicaHomologacao { get; set; }
    }
}
