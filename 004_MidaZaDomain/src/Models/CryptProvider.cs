/*
 * Selects a symmetric cipher: Rijndael as 0 and so the default, then RC2, DES or TripleDES.
 */
namespace MidaZa.Domain.Models
{
    public enum CryptProvider : int
    {
        Rijndael = 0,
        RC2 = 1,
        DES = 2,
        TripleDES = 3,
    }
}
