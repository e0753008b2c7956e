/*
 * Checks that CryptographyHelper round-trips a certificate password and throws
 * CriptografiaException for empty input, null input, or text that Encrypt did not produce.
 */
using MidaZa.Domain.Exceptions;
using MidaZa.Domain.Helpers;
using Xunit;

namespace Tests
{
    public class DomainTests
    {
        [Fact]
        public void CryptographyHelper_DecryptsWhatItEncrypted()
        {
            var cipher = CryptographyHelper.Encrypt("senha-do-certificado");

            Assert.NotEqual("senha-do-certificado", cipher);
            Assert.Equal("senha-do-certificado", CryptographyHelper.Decrypt(cipher));
        }

        [Fact]
        public void CryptographyHelper_RefusesBlankAndForeignValues()
        {
            Assert.Throws<CriptografiaException>(() => CryptographyHelper.Encrypt(""));
            Assert.Throws<CriptografiaException>(() => CryptographyHelper.Decrypt(null));
            // A string that Encrypt did not produce is refused as well, not decrypted into
            // garbage.
            Assert.Throws<CriptografiaException>(() => CryptographyHelper.Decrypt("bm90IGEgY2lwaGVy"));
        }
    }
}
