namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Product types with non-contiguous values; ConsultaGtin's 48 matches
    /// SefazAction.ConsultaGtin.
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
        GuardaNFe = 20,
        GuardaNFCe = 22,
        GuardaCFe = 27
    }
}
