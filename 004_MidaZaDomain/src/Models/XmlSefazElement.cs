namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Fiscal XML element names numbered 1 to 11; ToString gives the member name in the element's
    /// casing, e.g. infNFe.
    /// </summary>
    public enum XmlSefazElement : int
    {
        infNFe = 1,
        ide = 2,
        emit = 3,
        dest = 4,
        det = 5,
        total = 6,
        transp = 7,
        cobr = 8,
        infAdic = 9,
        infEvento = 10,
        infInut = 11
    }
}
