namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Document product ids; the values are stored ids and are not in order.
    /// </summary>
    public enum TipoProduto : int
    {
        NFe = 1,
        NFCe = 2,
        NFSe = 3,
        NFEntrada = 5,
        CFe = 7,
        BlocoX = 10,
        ConsultaGtin = 48,
        /// <summary>
        /// The Guarda values are storage-only products for the document types they name.
        /// </summary>
        GuardaNFe = 20,
        GuardaNFCe = 22,
        GuardaCFe = 27,
        /// <summary>
        /// Other spellings of the products above. The client's monitor lists the NFC-e's
        /// contingency (Monitoria) and counts the NFC-e storage (TvCorporativa); its SAT sale is the
        /// CF-e.
        /// </summary>
        NFE = NFe,
        Nfe = NFe,
        NFCE = NFCe,
        CFE_SAT = CFe,
        SATSefaz = CFe,
        NFC = NFCe,
        Monitoria = NFCe,
        CFE = CFe,
        SAT = CFe,
        TvCorporativa = GuardaNFCe
    }
}
